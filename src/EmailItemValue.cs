/*
 * Drives one row of the inbox list from a mail dictionary. setValue copies the key and status and
 * fills the labels, and setStatus derives the read and attachment visuals from status and
 * IsEmptyAccessory. When an attachment can be claimed, a click on the unread-extra object reaches
 * GetAccessory. GetAccessory checks the dark-matter and weapon limits, sends the claim RPC through
 * EmailRead and marks the row claimed locally. Clicking the row opens EmailRead, which may call
 * back through ChangeStatusValue and setNoExtraState.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EmailItemValue : MonoBehaviour {
	/// <summary>
	/// Longest intro shown for a mail without a title; GetIntro cuts longer content to this many
	/// characters.
	/// </summary>
	private const int EMAIL_CONTENT_PREVIEDW_LENGTH = 20;
	public UILabel titleL;
	public UILabel intrL;
	public UISprite prizeIcon;
	public GameObject statusContentReadObj; //content 已读
	public GameObject statusContentUnReadObj; //content 未读
	public GameObject statusExtraReadObj;
	public GameObject statusExtraUnReadObj;
	public string mailKey;
	/// <summary>
	/// Local copy of message["status"]: 0 shows the unread look, and values above 1 count as
	/// claimed in OnEnable.
	/// </summary>
	private int status;
	public Dictionary<string, object> message;


	/// <summary>
	/// The message must hold mailKey, status, create_time, expire_time and type. The intro label
	/// gets the title when present, otherwise the cut content. The title label gets
	/// Email.getTitle(type).
	/// </summary>
	public void setValue(Dictionary<string, object> message) {
		this.message = message;
		this.mailKey = message["mailKey"] as string;
		this.status = Convert.ToInt32(message["status"]);
		int create_time = Convert.ToInt32(message["create_time"]);
		int expire_time = Convert.ToInt32(message["expire_time"]);
		int type = Convert.ToInt32(message["type"]);
		
		if (message.ContainsKey("title")) {
			string title = (string)message["title"];
			this.intrL.text = title;
		} else {
			this.intrL.text = GetIntro(message["details"]);
		}
		Dictionary<string, object> dictionaryInfo = message["details"] as Dictionary<string, object>;

		this.titleL.text = Email.getTitle(type);
		this.setStatus();
	}

	/// <summary>
	/// details.content is turned into a string and cut: a 35-character content gives its first 20
	/// characters, and a 12-character content is returned whole.
	/// </summary>
	private static string GetIntro(object contentData) {
		string info = UtilMath.GetJsonString(((Dictionary<string, object>)contentData)["content"]);
		if (info.Length > EmailItemValue.EMAIL_CONTENT_PREVIEDW_LENGTH) {
			return info.Substring(0, EmailItemValue.EMAIL_CONTENT_PREVIEDW_LENGTH);
		} else {
			return info;
		}
	}

	void SetPrizeIcon(bool readed) {
		if (!prizeIcon) {
			return;
		}
		prizeIcon.spriteName = readed ? "youjian2" : "youjian";
	}
	
	/// <summary>
	/// Attachment visuals follow IsEmptyAccessory on the stored message, and content visuals follow
	/// the local status. Because of this, a status change made only in the field still leaves the
	/// attachment look driven by message["status"].
	/// </summary>
	private void setStatus() {
		bool isPrizeEmpty = EmailItemValue.IsEmptyAccessory(this.message);
		this.SetGetBtState(!isPrizeEmpty);
		
		//read-status: 0 new; 1 readed; 2 没有附件;
		statusExtraReadObj.gameObject.SetActive(isPrizeEmpty);
		statusExtraUnReadObj.gameObject.SetActive(!isPrizeEmpty);

		if (this.status == 0) {
			statusContentReadObj.gameObject.SetActive(false);
			statusContentUnReadObj.gameObject.SetActive(true);
		} else {
			statusContentReadObj.gameObject.SetActive(true);
			statusContentUnReadObj.gameObject.SetActive(false);
		}
		SetPrizeIcon(this.status != 0);
	}	

	/// <summary>
	/// Returns false, meaning something can still be claimed, only while status is 0 or 1 and at
	/// least one of these holds: isAttach is true, the soldier, weapon or picture list is
	/// non-empty, or any of dark, cash, gold or mine is non-zero. For example, status 1 with
	/// resource {gold: 500} gives false, while status 2 with the same data gives true. The resource
	/// and accessory entries must be dictionaries unless isAttach already settled the answer.
	/// </summary>
	public static bool IsEmptyAccessory(Dictionary<string, object> message) {
		int status = Convert.ToInt32(message["status"]);
		bool isAttach = UtilDictionary.ToJsonBool(message, "isAttach");
		if (status <= 1 && isAttach == true) {
			return false;
		}
		Dictionary<string, object> resourceInfo = message["resource"] as Dictionary<string, object>;
		Dictionary<string, object> accessoryInfo = message["accessory"] as Dictionary<string, object>;
		if (accessoryInfo.ContainsKey("soldierList")) {
			List<object> soldierList = (List<object>)accessoryInfo["soldierList"];
			if ((status <= 1) && (soldierList != null) && (soldierList.Count != 0)) {
				return false;
			}
		}
		if (accessoryInfo.ContainsKey("weaponList")) {
			List<object> weaponList = (List<object>)accessoryInfo["weaponList"];
			if ((status <= 1 && weaponList != null && weaponList.Count != 0)) {
				return false;
			}
		}
		if (accessoryInfo.ContainsKey("pictureList")) {
			List<object> pictureList = (List<object>)accessoryInfo["pictureList"];
			if ((status <= 1 && pictureList != null && pictureList.Count != 0)) {
				return false;
			}
		}
		if (resourceInfo.Count > 0) {
			int darkMatterNum = resourceInfo.ContainsKey("dark") ? Convert.ToInt32(resourceInfo["dark"]) : 0;
			int broNum = resourceInfo.ContainsKey("cash") ? Convert.ToInt32(resourceInfo["cash"]) : 0;
			int yellowNum = resourceInfo.ContainsKey("gold") ? Convert.ToInt32(resourceInfo["gold"]) : 0;
			int mineNum = resourceInfo.ContainsKey("mine") ? Convert.ToInt32(resourceInfo["mine"]) : 0;
			if (status <= 1) {
				if (darkMatterNum != 0 || yellowNum != 0 || broNum != 0 || mineNum != 0) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// When clicks are allowed, GetAccessory is registered on the object's full UI path with the
	/// arguments [path, mailKey]. The collider is switched in both cases, so an empty attachment
	/// cannot be clicked.
	/// </summary>
	private void SetGetBtState(bool isCanClick) {
		Transform tf = statusExtraUnReadObj.transform;
		
		if (isCanClick) {
			string uiPath = UtilUnity.GetFullPath(tf);
			List<object> args = new List<object>(){uiPath, this.mailKey};
			UIEventManager.RegisterClickEvent(uiPath, GetAccessory, args);
		}
		BoxCollider bc = tf.GetComponent<BoxCollider>();
		bc.enabled = isCanClick;
	}

	/// <summary>
	/// If either limit check fails, it returns with a tip and changes nothing. Otherwise the
	/// collider found by path is disabled before the RPC, which stops a second claim click on the
	/// same row.
	/// </summary>
	public void GetAccessory(object args) {
		if (EmailItemValue.IsDarkMatterExceedLimit(message)) {
			return ;
		}
		if(EmailItemValue.IsWeaponWarehouseExceedLimit(message)){
			return ;
		}

		List<object> list = (List<object>)args;
		string uiPath = (string)list[0];
		string mailKey = (string)list[1];
		
		BoxCollider clct = UIManager.GetUITransform(uiPath).GetComponent<BoxCollider>();
		if (clct) {
			clct.enabled = false;
		}
		
		EmailRead.CallC2SEmailAccessory(mailKey);
		// The status becomes 2 locally before any server reply. message["status"] is left as it
		// was, so setStatus may still show claimable attachments; setNoExtraState then forces the
		// claimed look.
		this.status = 2;
		this.setStatus();
		this.setNoExtraState();
	}

	/// <summary>
	/// It blocks only when the mail carries positive dark matter and the first building of type
	/// b1006 exists. It then blocks if current plus incoming dark matter would exceed that
	/// building's Capacity. Example: 900 held, 200 incoming, capacity 1000 gives 1100 &gt; 1000, so
	/// the tip is shown and true is returned. resource["dark"] must be present.
	/// </summary>
	public static bool IsDarkMatterExceedLimit(Dictionary<string, object> message){
		UtilLog.LogDebug("IsDarkMatterExceedLimit");
		Dictionary<string, object> resourceInfo = message["resource"] as Dictionary<string, object>;
		int darkMatterNum = Convert.ToInt32(resourceInfo["dark"]);
		if (darkMatterNum <= 0) {
			return false;
		}
		if (!CityBuildingCtrl.Instance) {
			return false;
		}
		if (CityBuildingCtrl.Instance.TypedBuildings.ContainsKey("b1006") == false) {
			return false;
		}
		List<BuildingBase> ls = CityBuildingCtrl.Instance.TypedBuildings["b1006"];
		if (ls == null || ls.Count <= 0) {
			return false;
		}
		ResourceBuilding buildingData = (ResourceBuilding)ls[0];
		if (Sword.Singleton<UserData>.Instance.GetDarkMatter() + darkMatterNum > buildingData.Capacity) {
			TinyTip.Instance().SetTip("暗物质仓库已满, 无法领取附件。");
			return true;
		}
		return false;
	}

	/// <summary>
	/// Blocks when the mail holds more weapons than GetRestLibSize reports. For example, 3 weapons
	/// against a value of 2 shows the tip and returns true. A mail without weapons always passes.
	/// </summary>
	public static bool IsWeaponWarehouseExceedLimit(Dictionary<string, object> message){
		UtilLog.LogDebug("IsWeaponWarehouseExceedLimit");
		
		int yourWeaponNum=WeaponSystem.GetWeaponUserData().GetRestLibSize();

		Dictionary<string, object> accessoryInfo = message["accessory"] as Dictionary<string, object>;
		if(accessoryInfo.ContainsKey("weaponList")){
			List<object> weaponList = (List<object>)accessoryInfo["weaponList"];
			if(weaponList==null || weaponList.Count <= 0){
				return false;
			}

			if(weaponList.Count > yourWeaponNum){
				TinyTip.Instance().SetTip("武器仓库超过上限, 无法领取附件。");
				return true;
			}
		}
		return false;
	}

	public void setNoExtraState(){
		statusExtraReadObj.gameObject.SetActive(true);
		statusExtraUnReadObj.gameObject.SetActive(false);
	}

	/// <summary>
	/// Updates the field and the dictionary together, so later IsEmptyAccessory calls on this
	/// message see the new status.
	/// </summary>
	public void ChangeStatusValue(int value){
		status = value;
		if (message.ContainsKey("status")) {
			message.Remove("status");
		}
		message.Add("status", value);
	}

	private void OnSetAccessory(string childName, string childDetail, int amount) {
		
	}

	/// <summary>
	/// Links this row's drag handler to the inbox scroll camera, so dragging a row drags the list.
	/// </summary>
	void Start () {
		UIDragCamera uiDragCamera = this.transform.GetComponent<UIDragCamera>();
		if (uiDragCamera != null) {
			UIDraggableCamera uicDragCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailInbox/ScrollCamera").GetComponent<UIDraggableCamera>();
			uiDragCamera.draggableCamera = uicDragCamera;
		}
	}
	
	/// <summary>
	/// EmailRead runs before the status moves from 0 to 1, so it still sees the unread state in the
	/// message and can send the read RPC.
	/// </summary>
	void OnClick () {
		EmailRead.Show(message, this);
		if (this.status == 0) {
			this.status = 1;
		}
		this.setStatus();
	}

	public string GetMailKey(){
		return mailKey;
	}

	/// <summary>
	/// Re-applies the claimed look each time a claimed row becomes active again.
	/// </summary>
	void OnEnable(){
		if(status > 1){
			setNoExtraState();
		}
	}
}
