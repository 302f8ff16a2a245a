/*
 * Waits delayTime seconds after the component starts, then passes functionName to
 * NewbieGuideWeapon.SendCommand, which forwards it only while a guide is running.
 */
using UnityEngine;
using System.Collections;

namespace NewbieGuide {
	/// <summary>
	/// 新手武器引导命令延时
	/// </summary>
	public class NGWeaponCommand : MonoBehaviour {
		public float delayTime = 0f;
		public string functionName = string.Empty;
		
		// Use this for initialization
		void Start () {
			StartCoroutine (WaitCommand ());
		}
		
		//延时后发送命令
		IEnumerator WaitCommand() {
			yield return new WaitForSeconds(delayTime);
			NewbieGuideWeapon.SendCommand(functionName);
		}
	}
}
