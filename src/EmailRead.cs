/*
 * Shows one mail in the reading panel and handles claiming its attachments. Show hides the inbox
 * panel and sets emailType to ReadEmail. It then fills the panel through setValue, which sends the
 * read RPC for unread mail, writes the age and text, and adds one EmailAccessory row per
 * attachment. The static instance from Awake and the static message let static button handlers act
 * on the open mail. Clear undoes Show's panel and type changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EmailRead : MonoBehaviour {
    public enum AccessoryType {
		Soldier,
		Weapon,
		Picture,
		Resouce	
	}
	
	public UILabel titleL;
	public UILabel beforTimeL;
	public UITextList contentL ;
	private string mailKey;
	private int status;
	private static EmailRead instance = null;
	public EmailItemValue chosedItemValue;
	/// <summary>
	/// The open mail, kept static so the static OnGetAllAccessoryClick can run its limit checks;
	/// Clear sets it to null.
	/// </summary>
	private static Dictionary<string, object> message;

	/// <summary>
	/// Does nothing until Awake has set the instance. emailType is switched before the panel is
	/// filled, which stops EmailInbox from adding rows while the mail is open.
	/// </summary>
	public static void Show(Dictionary<string, object> message, EmailItemValue chosedItemValue) {		
		if (GetInstance() == null) {
			return;
		}
		Email.SetEmailPanelStatus (false) ;
		Email.emailType = Email.EmailType.ReadEmail;
		GetInstance().chosedItemValue = chosedItemValue;
		GetInstance().Active(true);
		GetInstance().setValue(message);
	}

	public void Active(bool active) {
		this.gameObject.SetActive(active);
	}
	
	/// <summary>
	/// The accessory grid is emptied first, but contentL is only appended to here; it is emptied by
	/// Clear and DisableEmailRead.
	/// </summary>
	public void setValue(Dictionary<string, object> message) {
		EmailRead.message = message;
		GridHelper gridHelper = UIManager.GetUITransform(  "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead/GridList/ScrollParent").GetComponent<GridHelper>();
		gridHelper.DelAllChild() ;
		this.mailKey = message["mailKey"] as string;
		int create_time = Convert.ToInt32(message["create_time"]);
		int expire_time = Convert.ToInt32(message["expire_time"]);
		this.status = Convert.ToInt32(message["status"]);
		// An unread mail triggers the read RPC once per fill, and the panel's status becomes 1.
		if (this.status == 0) {
			CallC2SReadEmail(this.mailKey);
			this.status = 1;
			if (GetInstance()) {
				GetInstance().status = 1;
			}
		}
		int type = Convert.ToInt32(message["type"]);

		// Age is now minus create_time in seconds, formatted with a green colour tag.
		string timebefor = UtilMath.FormatColourCdTime((int)(UtilMath.UnixTimeStempNow()-create_time),"[00ff00]") ;

		this.beforTimeL.text = timebefor;
		Dictionary<string, object> dictionaryInfo = message["details"] as Dictionary<string, object>;
		
		//根据resource.dark, resource.cash, resource.mine, resource.gold, accessory.soldierList, accessory.weaponList
		//加入item
		
		this.titleL.text = Email.getTitle(type);
		bool isPrizeEmpty = EmailItemValue.IsEmptyAccessory(message);
		UpdateContentUI(isPrizeEmpty);
		// Type 0 shows details.content. Type 1 shows the question in green above the answer in
		// red. Any other type adds no text.
		if (type == 0) {
			string content = dictionaryInfo["content"].ToString();
			this.contentL.Add(content);
		} else if (type == 1) {
			string answer = dictionaryInfo["answer"].ToString();
			string question = dictionaryInfo["question"].ToString();
			answer = "[ff0000]" + answer + "[-]";
			question =  "[00ff00]" + question + "[-]";
			contentL.Add(question);
			contentL.Add(answer);
		}

		RepositionListCamera();
		setGetBtState(!isPrizeEmpty);
		if (!isPrizeEmpty) {
			SetAccessory(message);
		}
		gridHelper.Reposition() ;
	}

	/// <summary>
	/// Mails without a prize get a 1010 by 385 content area with Bg0 hidden. Mails with a prize get
	/// 1010 by 250, with Bg0 shown for the attachment list.
	/// </summary>
	private void UpdateContentUI(bool showBig){
		contentL.transform.GetComponent<UISprite>().SetDimensions(1010,showBig?385:250);
		
		Transform gridTf = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead/GridList");
		if (!gridTf) {
			return;
		}
		gridTf.Find("Bg0").gameObject.SetActive(!showBig);
	}

	private void UpdateBtnsUI(bool isPrizeEmpty){
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead/Back").gameObject.SetActive(isPrizeEmpty);
		UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead/GetBt").gameObject.SetActive(!isPrizeEmpty);
	}

	/// <summary>
	/// The claim button gets the button_01 sprite and an enabled collider when shown, and button_04
	/// with a disabled collider otherwise.
	/// </summary>
	public static void setGetBtState(bool isShow) {
		Transform tf = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead/GetBt");
		if (!tf) {
			return;
		}
		tf.transform.Find("Bg").gameObject.GetComponent<UISprite>().spriteName = (isShow ? "button_01" : "button_04");
		tf.gameObject.GetComponent<BoxCollider>().enabled = isShow;
	}

	/// <summary>
	/// Rows are added in this order: soldiers, weapons, pictures, then dark, cash, gold and mine,
	/// with zero amounts skipped. Unlike IsEmptyAccessory, the four resource keys are read without
	/// a presence check, so all four must exist.
	/// </summary>
	private void SetAccessory(Dictionary<string, object> message) {
		Dictionary<string, object> resourceInfo = message["resource"] as Dictionary<string, object>;
		Dictionary<string, object> accessoryInfo = message["accessory"] as Dictionary<string, object>;
		if (accessoryInfo.ContainsKey("soldierList")) {
			List<object> soldierList = (List<object>)accessoryInfo["soldierList"];
			for (int i = 0; i < soldierList.Count; i++) {
				List<object> tmpValue = (List<object>)soldierList[i];
				AddAccessory(AccessoryType.Soldier, tmpValue);
			}
		}
		if (accessoryInfo.ContainsKey("weaponList")) {
			List<object> weaponList = (List<object>)accessoryInfo["weaponList"];
			for (int i = 0; i < weaponList.Count; i++) {
				string weaponId = (string)weaponList[i];
				AddAccessory(AccessoryType.Weapon, weaponId);
			}
		}
		if (accessoryInfo.ContainsKey("pictureList")) {
			List<object> pictureList = (List<object>)accessoryInfo["pictureList"];
			for (int i = 0; i < pictureList.Count; i++) {
				List<object> tmpValue = (List<object>)pictureList[i];
				AddAccessory(AccessoryType.Picture, tmpValue);
			}
		}
		int darkMatterNum = Convert.ToInt32(resourceInfo["dark"]);
		int broNum = Convert.ToInt32(resourceInfo["cash"]);
		int yellowNum = Convert.ToInt32(resourceInfo["gold"]);
		int mineNum = Convert.ToInt32(resourceInfo["mine"]);
		if (darkMatterNum != 0) {			
			AddAccessory(AccessoryType.Resouce, new List<object>(){"dark", darkMatterNum});
		}
		if (broNum != 0) {
			AddAccessory(AccessoryType.Resouce, new List<object>(){"cash", broNum});
		}
		if (yellowNum != 0) {
			AddAccessory(AccessoryType.Resouce, new List<object>(){"gold", yellowNum});
		}
		if (mineNum != 0) {
			AddAccessory(AccessoryType.Resouce, new List<object>(){"mine", mineNum});
		}
	}
	
	/// <summary>
	/// Each row receives the open mail's key through the static instance, so Awake must have run.
	/// </summary>
	public static void AddAccessory(AccessoryType type, object info) {
		GridHelper gridHelper = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead/GridList/ScrollParent").GetComponent<GridHelper>() ;
		string childPath = UtilString.GetChildName("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead/GridList/ScrollParent/EmailAccessory");
		Transform t = UIManager.InstantiateGirdItem("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead/GridList/ScrollParent/EmailAccessory",Email.GetEmailPrefabPath(childPath));
		EmailAccessory emailAccessory = t.GetComponent<EmailAccessory>();
		emailAccessory.setValue(instance.mailKey, type, info);
		gridHelper.AddItem(t.gameObject) ;
	}

	/// <summary>
	/// Puts the accessory list's scroll camera at a fixed local position every time a mail is
	/// filled in.
	/// </summary>
	public static void RepositionListCamera() {
		Transform tf = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead/GridList/ScrollCamera");
		if (tf) {
			tf.localPosition = new Vector3(3000, 0, 0);
		}
	}

	/// <summary>
	/// Email.OnReadEmail runs before the read RPC is sent.
	/// </summary>
	public static void CallC2SReadEmail(string mailKey) {
		Email.OnReadEmail();
		List<object> args = new List<object>(){mailKey};
		TcpRpc.Call(RpcDispatch.RPC_SERVER_EMAIL_READ, args);
	}

	public static void CallC2SEmailAccessory(string mailKey) {
		List<object> args = new List<object>(){mailKey};
		TcpRpc.Call(RpcDispatch.RPC_SERVER_EMAIL_ACCESSORY, args);
	}
	
	void Awake() {
        instance = this;
        Active (false);
	}
	
	public static EmailRead GetInstance() {
		return instance;
	}
	
	public static void OnBackClick(UIEventSender sender) {
		GetInstance().Clear();
	}

	/// <summary>
	/// The dark-matter and weapon limits are checked first, and each can cancel with a tip. Status
	/// 2 or 3 means the mail is already claimed, so the click is ignored. Otherwise the claim is
	/// sent, the button is greyed and the list emptied. The chosen inbox row gets status 2 in both
	/// its field and its dictionary, and the content area grows to the no-prize size.
	/// </summary>
	public static void OnGetAllAccessoryClick(UIEventSender sender) {
		if (EmailItemValue.IsDarkMatterExceedLimit(message)) {
			return ;
		}
		if(EmailItemValue.IsWeaponWarehouseExceedLimit(message)){
			return ;
		}
		
		if (GetInstance() && GetInstance().status != 2 && GetInstance().status != 3 ) {
			CallC2SEmailAccessory(GetInstance().mailKey);
			GetInstance().status = 2; 
			setGetBtState(false);
			ClearAccessory();
			if (GetInstance().chosedItemValue) {
				GetInstance().chosedItemValue.ChangeStatusValue(2);
				GetInstance().chosedItemValue.setNoExtraState();
				GetInstance().UpdateContentUI(true);
			}
		}
	}
	
	public static void ClearAccessory() {
		GridHelper gridHelper = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead/GridList/ScrollParent").GetComponent<GridHelper>();
		gridHelper.DelAllChild() ;
	}
	
	public void Clear() {
		this.Clear(false);
	}
	
	/// <summary>
	/// Besides resetting the fields, it restores emailType to Email and shows the inbox panel
	/// again, so inbox rows can be added once more.
	/// </summary>
	public void Clear(bool isActive) {
		this.Active(isActive);
		this.mailKey = null;
		this.status = 0;
		this.titleL.text = string.Empty;
		this.beforTimeL.text = string.Empty;
		this.contentL.Clear();
		Email.emailType = Email.EmailType.Email ;
		Email.SetEmailPanelStatus (true) ;
		message = null;
	}

	/// <summary>
	/// Same reset as Clear, but emailType, the inbox panel and the static message are left
	/// unchanged.
	/// </summary>
	public void DisableEmailRead() {
		this.Active(false);
		this.mailKey = null;
		this.status = 0;
		this.titleL.text = string.Empty;
		this.beforTimeL.text = string.Empty;
		this.contentL.Clear();
	}
	
	public static bool IsActive() {
		Transform tf = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailRead");
		return tf.gameObject.activeSelf;
	}
}
