/*
 * Runs the scripted steps of a newbie guide as paired start and stop coroutines named by step
 * number. Step 1 ends the guide at once and opens the rename panel. Steps 2 to 5 rebuild the main
 * scene and show the child panel for their step, and steps 2 and 4 wrap that work in a loading
 * screen.
 */
using UnityEngine;
using System.Collections;
using Sword;

namespace NewbieGuide {
	public class NewbieGuideStep: MonoBehaviour {
		NewbieGuideStep mInstance;
		
		void Awake() {
			mInstance = this;
		}
		/// <summary>
		/// 显示指定步骤的界面
		/// </summary>
		void CreateStepUI(int step) {
			//将所有Panel都隐藏
			for(int i=1;i <= 1;i++){
				// A checked child named Step_ plus its number is shown only when that number
				// equals step, and children that are not found are skipped.
				Transform ui = mInstance.transform.Find("Step_" +i);
				
				if(ui){
					ui.gameObject.SetActive(i == step);
				}
			}
		}
		
		/// <summary>
		/// 改名提示
		/// </summary>
		IEnumerator OnStartStep_1() {
			CancelGuide();
			ViewMgr.Instance.Open<ChangeNamePanel>();
			yield break;
		}
		/// <summary>
		/// 取消教学
		/// </summary>
		public void CancelGuide()
		{
			NGAutoFinish autoFinish = gameObject.AddComponent<NGAutoFinish> ();
			autoFinish.Step = 5;
		}
		IEnumerator OnStopStep_1() {
			yield break;
		}
		
		IEnumerator OnStartStep_2() {
			Loading.BeginShow(Loading.LoadingType.FightProgress);
			yield return new WaitForSeconds(0.1f);
			Main.InitSceneMain();
			CreateStepUI(2);
			Loading.EndShow();
		}
		IEnumerator OnStopStep_2() {
			yield break;
		}
		
		IEnumerator OnStartStep_3() {
			Main.InitSceneMain();
			CreateStepUI(3);
			yield break;
		}
		IEnumerator OnStopStep_3() {
			yield break;
		}
		
		IEnumerator OnStartStep_4() {
			Loading.BeginShow(Loading.LoadingType.FightProgress);
			yield return new WaitForSeconds(0.1f);
			Main.InitSceneMain();
			CreateStepUI(4);
			Loading.EndShow();
		}
		IEnumerator OnStopStep_4() {
			yield break;
		}
		
		IEnumerator OnStartStep_5() {
			Main.InitSceneMain();
			CreateStepUI(5);
			yield break;
		}
		IEnumerator OnStopStep_5() {
			yield break;
		}
	}
}
