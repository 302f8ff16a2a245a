/*
 * Sends newbie guide requests to the server and handles the replies for nickname, guide step and
 * CG state. Init has to run before nickname replies arrive so they reach the two handlers. The
 * CG-state reply either plays a short intro text sequence or asks for the guide step at once. The
 * step reply stores the step, reloads the main city, and opens naming or starts the guide only
 * after Main.onRunAfterInit runs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
	public class GuideController : Singleton<GuideController>, IController
	{
		public void Init()
		{
			GlobalDispatcher.Instance.AddListener(
				GuideModel.Const.Notify.SERVER_GET_NICK_NAME, ResGetNickName);
			GlobalDispatcher.Instance.AddListener(
				GuideModel.Const.Notify.SERVER_NICK_NAME_CHANGE, ResNickNameChange);
		}

		public static void ReqSetNickName(string name)
		{
			// Only the exact empty string is rejected here.
			if(name == string.Empty)
			{
				AlertDialog.ShowDialog(null, null, "提示", "昵称不能为空!", new string[]{"确定"}, AlertDialog.Style.Error);
				return;
			}

			List<object> args = new List<object>();
			args.Add(name);
			TcpRpc.Call(RpcDispatch.RPC_SERVER_CHANGE_NICKNAME, args);
		}

		public void ReqGetNewbieGuideStep()
		{
			Util.Req(3006);
		}
		
		public void ReqSetNewbieGuideStep()
		{
			Util.Req(3005, 
			         Singleton<GuideModel>.Instance.CurStep);
		}

		public void ReqGetNewbieGuideCG()
		{
			Util.Req(3009);
		}
		
		public void ReqSetNewbieGuideCG()
		{
			// Always sends 1; ResGetGuideCGState treats 0 as the CG not yet played.
			Util.Req(3008,
			         1);
		}

		#region Event

		private void ResGetNickName(int nameHash, object param)
		{
			List<object> list = (List<object>)param;
			Singleton<GuideModel>.Instance.Name = (string)list[0];
			GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH, null);
		}

		private void ResNickNameChange(int nameHash, object param)
		{
			// Naming is done, so the CG flag is recorded and the guide starts.
			Singleton<ViewMgr>.Instance.Close<ChangeNamePanel>();
			//Start CG
			ReqSetNewbieGuideCG();
			SingletonMonoBehaviour<NewbieGuideMgr>.Instance.StartGuide();
		}

		public void ResGetGuideStep(object json)
		{
			Util.Res(delegate(List<object> list) {
				ModuleManager.AddModule<NewbieGuideMgr>();

				Singleton<GuideModel>.Instance.CurStep = list[0].ToString();

				//加载场景之前保存当前步骤
				string step = Singleton<GuideModel>.Instance.CurStep;
				//主城载入是，会读取Step，所以保存在回滚时设定的ID
				if(TaskManager.IsNeedGuide && Singleton<GuideModel>.Instance.CurStep != "0")
				{
					// Example: step "12" with rollbackID "10" loads the city at "10", while step
					// keeps "12" for the IsFirstStep check. Step "0" is never rolled back.
					Singleton<GuideModel>.Instance.CurStep = SingletonConfig<NewbieConfig>.Instance.GetRollbackID(
						Singleton<GuideModel>.Instance.CurStep);
				}

				Main.ClearUserData();
				// A running fight is exited instead of loading the main city here.
				if(FightCtrl.instance)
				{
					FightCtrl.StaticExitFight();
				}
				else
				{
					LoginStatisticMgr.RecordStep(RecordType.loadingGame);
					Singleton<SceneManager>.Instance.GoToScene(SceneType.MainCity);
				}

				//场景载入完成后才能进行引导
				if(TaskManager.IsNeedGuide)
				{
					Main.onRunAfterInit = delegate() {
						//起名
						if(Singleton<GuideModel>.Instance.IsFirstStep(step))
						{
							Singleton<ViewMgr>.Instance.Open<ChangeNamePanel>();
						}
						else
						{
							SingletonMonoBehaviour<NewbieGuideMgr>.Instance.StartGuide();
						}
					};
				}
			}, json);
		}

		#endregion

		#region NewbieCG

		public void ResGetGuideCGState(object json)
		{
			Util.Res(delegate(List<object> list) {
			    if (UnityEngine.Application.loadedLevelName == "CG")
			    {
			        NewbieFightCG.Start();
			        return;
			    }

				// A value of 0 with CG playback enabled means the intro has not been watched: the
				// intro lines play, and the step request waits for their callback.
				if(TaskManager.IsPlayCG && Util.ToInt(list[0]) == 0)
				{
					Loading.EndShow();
					Singleton<DramaTypeMgr>.Instance.AddText("宇宙历2015年，人类到达了查尔星球");
					Singleton<DramaTypeMgr>.Instance.AddText("侦查显示，这个星球上仍有大量的虫族存在……");
					Singleton<DramaTypeMgr>.Instance.SetCallback(delegate() {
						ReqGetNewbieGuideStep();
					});
					Singleton<DramaTypeMgr>.Instance.Play();
				}
				else
				{
					ReqGetNewbieGuideStep();
				}
				
				SingletonMonoBehaviour<CGCamera>.Instance.SetState(CGCamera.State.Idle);
			}, json);
		}
		#endregion
	}
}
