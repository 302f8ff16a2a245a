/*
 * Drives the weapon part of the newbie guide. Named commands arrive through SendCommand, and
 * Unity's SendMessage dispatches them to the Cmd methods of the last instance to wake. On enable
 * it opens the weapon system when no soldier weapon is armed; otherwise it activates one
 * configured object and deactivates the other.
 */
using UnityEngine;
using Sword;

namespace NewbieGuide {
	/// <summary>
	/// 新手武器引导
	/// </summary>
	public class NewbieGuideWeapon : MonoBehaviour {
		public GameObject elseObject;
		public GameObject elseUnActive;
		private static NewbieGuideWeapon mInstance = null;
		
		void Awake() {
			mInstance = this;
		}
		
		void OnEnable() {
			int assignCount = WeaponSystem.GetWeaponUserData().GetArmedWeapons (WeaponDataStructure.UseType.Soldier).Count;
			if (assignCount <= 0) {
				WeaponSystem.Open();
			}
			else {
				if (elseObject != null)
					elseObject.SetActive(true);
				
				if (elseUnActive != null)
					elseUnActive.SetActive(false);
			}
		}
		
		public static void SendCommand(string CmdName) {
			if (!NewbieGuideCtrl.IsRunningGuide())
				return;
			
			// The command name must match the name of a method on this object's components
			// exactly.
			mInstance.SendMessage(CmdName);
		}
		
		//第二步
		public void CmdSelectRmbRes() {
		}
		
		public void CmdResOneTime() {
		}
		
		//第三步
		public void CmdSelectArmPage() {
			WeaponSystem.Open();
			WeaponSystem.ShowSheet(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/WeaponSystem/BtnArm"));
		}
		
		//第四步
		public void CmdOpenWeaponChoose() {
			// The cast below needs the current subsystem after Open to be a WeaponArm; otherwise
			// it throws InvalidCastException.
			WeaponSystem.Open();
			((WeaponArm)WeaponSystem.GetCurSubSystem()).OnClickArm(1);
		}
		
		//第五步
		public void CmdChooseFirstWeapon() {
		}
		public void CmdClickConfirm() {
		}
		
		//第六步
		public void CmdCloseWeaponSys()
		{
			WeaponSystem.Close();
		}
		
		public void CmdShowMission() {
		}
	}
}
