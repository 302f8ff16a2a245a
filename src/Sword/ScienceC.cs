/*
 * Polls the galaxy model once a second and shows a progress row only while the upgrade in progress
 * belongs to this component's PlanIndex, filling countdown, name, progress bar and icons from that
 * upgrade.
 */
using UnityEngine;

namespace Sword 
{
	public class ScienceC : MonoBehaviour 
	{
		public UISprite SprtIconMain;
		public UISprite SprtIconSub;
		public UISlider Sld;
		public UILabel LblCD;
		public UILabel LblName;
		public GameObject GORoot;
		public int PlanIndex;
		ScienceInfo Info;
		
		public void Awake()
		{
			// Hidden until the first poll decides whether this plan is upgrading.
			GORoot.SetActive(false);
		}
		
		public void OnEnable()
		{
			// The repeat fires every second, and the direct call after it updates the row in the
			// same frame the component is enabled.
			InvokeRepeating("InvokeCD", 0, 1);
			InvokeCD();
		}
		
		public void OnDisable()
		{
			CancelInvoke("InvokeCD");
		}
		
		void InvokeCD()
		{
			Info = Singleton<GalaxyModel>.Instance.UpgradingInfo;
			bool show = Info != null && Info.IsUpgrading && Info.PlanIndex == PlanIndex;
			GORoot.SetActive (show);

			if (show)
			{
				Set ();
			}
		}
		
		void Set()
		{
			LblCD.text = Info.CDStr;
			LblName.text = Info.Name;
			Sld.value = Info.PercentUpgrade;
			ViewTool.SetSprite(SprtIconMain, Info.IconMain);
			ViewTool.SetSprite(SprtIconSub, Info.IconSub);
		}
	}
}
