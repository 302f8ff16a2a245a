/*
 * Drives a HUD button for the building queue. Once a second, it finds the key building that can be
 * completed for free and has the earliest upgrade start. If there is one, the button shows the
 * free icon and a click focuses the camera on it and completes it. Otherwise it shows used/total
 * queue slots and opens the queue panel.
 */
namespace Sword
{
	public class MainBuildingQueueComp : UnityEngine.MonoBehaviour
	{
		private UILabel lblNum;

		private UISprite sprtIcon;

		private BuildingBase building;

		public UnityEngine.GameObject GOEffect;

		private int productcurlist
		{
			get
			{
				return Singleton<BuildingQueueModel>.Instance.ProductUsedList;
			}
		}

		private int productTotallist
		{
			get
			{
				return Singleton<BuildingQueueModel>.Instance.ProductTotalList;
			}
		}

		private string Desc
		{
			get
			{
				// Empty while a free-completable building is selected; otherwise used over total,
				// for example "1/2".
				return this.building ? string.Empty : (this.productcurlist + "/" + this.productTotallist);
			}
		}

		private string IconName
		{
			get
			{
				return (!this.building) ? "icon_jianzhouduilie" : "mianfei";
			}
		}

		public void Awake()
		{
			EventDelegate.Add(base.GetComponent<UIButton>().onClick, delegate
			{
				if (this.building)
				{
					MainCamera.Instance.EaseFocusAtCenter(this.building.transform, 0.5f);
					this.building.FreeCompleteCreateOrUpdate();
				}
				else
				{
					Singleton<ViewMgr>.Instance.Open<BuildingQueuePanel>(new object[0]);
				}
			}, false);
			this.lblNum = base.GetComponent<UILabel>();
			this.sprtIcon = GameObjectUtil.GetChild<UISprite>(base.gameObject, "icon");
			this.InvokeRefresh();
			// Repeats every second, besides the immediate call above, so the label and icon follow
			// the game state.
			base.InvokeRepeating("InvokeRefresh", 0f, 1f);
		}

		private void InvokeRefresh()
		{
			// Cleared first, so in editor mode or without a city controller the early return keeps
			// the previous icon and label while clicks open the queue panel.
			this.building = null;
			if (TaskManager.IsEditorMode || CityBuildingCtrl.Instance == null)
			{
				return;
			}
			foreach (BuildingBase current in CityBuildingCtrl.Instance.KeyBuildings.Values)
			{
				if (current.IsCanFreeComplete)
				{
					// Strictly earlier start times win, so among equal times the first one found
					// is kept.
					if (this.building && current.UpgradeStartTime < this.building.UpgradeStartTime)
					{
						this.building = current;
					}
					else if (!this.building)
					{
						this.building = current;
					}
				}
			}
			this.sprtIcon.spriteName = this.IconName;
			this.lblNum.text = this.Desc;
			// The effect shows only when no free completion is available and the used count
			// differs from the total.
			this.GOEffect.SetActive(this.productcurlist != this.productTotallist && !this.building);
		}
	}
}
