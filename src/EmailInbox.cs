/*
 * Builds the inbox list and relays mail-count requests and replies over TcpRpc. InitInbox reaches
 * the scene object through the static Instance set in Awake. StartInit runs the OnInitInbox
 * coroutine, which clears the inbox grid, sorts Email.EmailsSystem and creates one EmailItemValue
 * row per mail through AddInboxItem. CallEmailUnreadInfo asks for counts, and S2CNewNum takes the
 * reply into the badge count, junqingnum and Email.totalEmailCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EmailInbox : MonoBehaviour {
	/// <summary>
	/// Set from the second element of the S2CNewNum reply and written nowhere else.
	/// </summary>
	public static int junqingnum;
	public static EmailInbox Instance = null;
	private bool isRunning = false;
	void Awake () {
		Instance = this;
	}
	public static void InitInbox() {
		if (Instance) {
			Instance.StartInit();
		}
	}

	public void StartInit() {
		// isRunning blocks a second build while OnInitInbox is still adding rows. It is set after
		// StartCoroutine and cleared only when the coroutine reaches its end.
		if (isRunning) {
			return;
		}
		StartCoroutine("OnInitInbox");
		isRunning = true;
		return ;
	}

	public IEnumerator OnInitInbox() {
		if (false == Email.IsCanUpdateEmailUI())
			yield return null;
		Email.SetNoItemInfo("没有邮件", false) ;
		Email.SetShowLoading(true);
		Email.ClearGridHelperChildren(Email.getContentNode("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailInbox"));
		// One frame passes between clearing the grid and the first row, and another after each
		// row, so 30 mails take about 31 frames to fill.
		yield return new WaitForEndOfFrame();
		List<Dictionary<string, object>> lists = Email.GetSortMailList(Email.EmailsSystem);
		int len = lists.Count;
		for(int i = 0;i<len;i++){
			Dictionary<string,object> message = lists[i];
			AddInboxItem(message);
			yield return new WaitForEndOfFrame();
		}
		Email.SetShowLoading(false);
		// The loading indicator is hidden first, and the no-mail text is shown only when the
		// sorted list was empty.
		if(len==0){
			Email.SetNoItemInfo("没有邮件",true) ;
		}else{
			Email.SetNoItemInfo("没有邮件",false);
		}
		isRunning = false;
	}

	public static void AddInboxItem(Dictionary<string, object> message) {
		// Rows are skipped while a mail is open, because EmailRead sets emailType to ReadEmail. If
		// a mail is opened during a build, no rows are added for the remaining mails.
		if(Email.emailType != Email.EmailType.Email){
			return ;
		}
		GridHelper gridHelper = Email.getScrollParent("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailInbox/ScrollParent").GetComponent<GridHelper>() ;
		string childPath = UtilString.GetChildName("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailInbox/ScrollParent/EmailItem");
		Transform t = UIManager.InstantiateGirdItem("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailInbox/ScrollParent/EmailItem",Email.GetEmailPrefabPath(childPath));
		EmailItemValue emailITemValue = t.GetComponent<EmailItemValue>();
		// The row is parented to the grid before setValue fills it in.
		gridHelper.AddItem(t.gameObject) ;
		if (emailITemValue != null) {
			emailITemValue.setValue(message);
		}
	}

	public static void CallServerInfo() {
		List<object> args = new List<object>();
		TcpRpc.Call(RpcDispatch.RPC_SERVER_EMAIL_INFO, args);
	}

	//call unread email info from server
	public static void CallEmailUnreadInfo() {
		//call tac unread
		EmailBattleReport.CallServerRevangeList();
		// First asks for the battle-report revenge list, then for the new-mail counts; that reply
		// arrives in S2CNewNum.
		List<object> args = new List<object>();
		TcpRpc.Call(RpcDispatch.RPC_SERVER_EMAIL_NEW_NUM, args);
	}

	//response banner mail number and email notice number
	public static void S2CNewNum(object json) {
		List<object> arrayList = (List<object>)json;
		if (arrayList.Count <= 0) return;

		// The reply is read by position: index 0 sets the banner badge count, index 1 goes to
		// junqingnum and index 2 to Email.totalEmailCount.
		int bannerMailCount = Convert.ToInt32(arrayList[0]);
		int emailNoticeCount = Convert.ToInt32(arrayList[1]);
		Email.totalEmailCount = Convert.ToInt32(arrayList[2]);
		//直接设置
		NewMessageCount.SetCount (bannerMailCount,NewMessageCount.NewsCountType.Email);
		junqingnum = emailNoticeCount;
	}
}
