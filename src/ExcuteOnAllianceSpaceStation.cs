/*
 * Hides six upgrade labels while the selected building's ID is "b1020_01". The first Update only
 * fetches BuildingInfoCtrl; once another building is selected the component disables itself and
 * stops checking.
 */
using UnityEngine;

public class ExcuteOnAllianceSpaceStation : MonoBehaviour {
	public string desc;
	public UILabel levelDesc;
	public UILabel level;
	public UILabel upgradeNeed;
	public UILabel upgrade;
	public UILabel requireLevel;
	public UILabel plusValue;
	private BuildingInfoCtrl infoCtrl;

	void Start() {
		desc = "当前选择建筑为联盟太空站时执行该类";
	}

	void Update() {
		if(infoCtrl == null) {
			infoCtrl = this.GetComponent<BuildingInfoCtrl>();
		} else {
			if(infoCtrl.SelectedBuilding.ID == "b1020_01") {
				levelDesc.gameObject.SetActive(false);
				level.gameObject.SetActive(false);
				upgradeNeed.gameObject.SetActive(false);
				upgrade.gameObject.SetActive(false);
				requireLevel.gameObject.SetActive(false);
				plusValue.gameObject.SetActive(false);
			} else {
				this.enabled = false;
			}
		}
	}
}
