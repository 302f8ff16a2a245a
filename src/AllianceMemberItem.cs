/*
 * Drives one row of the alliance member list. InitComponents must run first: it links the row to
 * its AllianceMembers owner, caches the labels and buttons and wires the kick, demote and visit
 * clicks. ApplyData fills the labels in grey or green markup depending on whether the member is
 * offline, hides every action button and shows them again through RefreshPermission only for the
 * owner's selected row. RefreshPermission decides which actions the viewer's title allows, and
 * each confirmed action ends in a TcpRpc call.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AllianceMemberItem : MonoBehaviour
{
	/// <summary>
	/// Owner list; its SelectedItem marks the row whose action buttons are visible.
	/// </summary>
	private AllianceMembers members;

	public AllianceMember Member;
	
	/// <summary>
	/// NGUI colour markup; {0} is replaced by the label text and [-] ends the colour.
	/// </summary>
	private string offlineString = "[666666]{0}[-]";
	private string onlineString = "[00FF00]{0}[-]";
	
	private UILabel nameLabel;
	private UILabel levelLabel;
	private UILabel titleLabel;
	private UILabel expLabel;
	private UILabel rankLabel;
	private UILabel offlineLabel;
	
	private Transform assignmentBtnTr;
	private Transform fireBtnTr;
	
	private Transform kickBtnTr;
	private Transform visitBtnTr;
	
	/// <summary>
	/// True when OfflineTime is greater than 0; it picks the colour for every label in ApplyData.
	/// </summary>
	private bool isOffline;

	public void InitComponents(AllianceMembers mems)
	{
		members = mems;
		nameLabel = transform.Find("Name").GetComponent<UILabel>();
		levelLabel = transform.Find("Level").GetComponent<UILabel>();
		titleLabel = transform.Find("Title").GetComponent<UILabel>();
		expLabel = transform.Find("Exp").GetComponent<UILabel>();
		rankLabel = transform.Find("Rank").GetComponent<UILabel>();
		offlineLabel = transform.Find("Offline").GetComponent<UILabel>();

		assignmentBtnTr = transform.Find("AssignmentBtn");
		fireBtnTr = transform.Find("FireBtn");
		kickBtnTr = transform.Find("KickBtn");
		visitBtnTr = transform.Find("VisitBtn");

		// Handlers are registered by the button's full scene path, so the row has to sit at its
		// final place in the hierarchy when InitComponents is called.
		UIEventManager.RegisterClickEvent(kickBtnTr.GetFullPath(), OnKickMember, null);
		UIEventManager.RegisterClickEvent(fireBtnTr.GetFullPath(), OnFireMember, null);
		UIEventManager.RegisterClickEvent(visitBtnTr.GetFullPath(), OnVisitMember, null);
	}

	void OnVisitMember(object args)
	{
		VisitCtrl.ServerVisitHome(Member.Id.ToString ());
	}
	
	void OnFireMember(object args)
	{
		AlertDialog.ShowDialog(OnFireMemberConfirm, 
		                       null,
		                       "提示",
		                       "确定卸任该成员吗？",
		                       new string[] { "确定", "取消" }, 
		                       AlertDialog.Style.Pay);
	}
	
	/// <summary>
	/// Demotes instead of removing: LeagueAppoint is sent with the member's id and the Member title
	/// converted to an int.
	/// </summary>
	private void OnFireMemberConfirm(bool isSure, object args)
	{
		if (isSure == false)
		{
			return;
		}
		
		TcpRpc.ActionId actionId = TcpRpc.ActionId.LeagueAppoint;
		
		List<object> list = new List<object>();
		list.Add(Member.Id);
		list.Add(Convert.ToInt32(AllianceConsts.AllianceTitle.Member));
		
		TcpRpc.Call(actionId, list);
	}
	
	void OnKickMember(object args)
	{
		AlertDialog.ShowDialog(OnKickMemberConfirm, 
		                       null,
		                       "提示",
		                       "确定踢出该成员吗？",
		                       new string[] { "确定", "取消" }, 
		                       AlertDialog.Style.Pay);
	}
	
	private void OnKickMemberConfirm(bool isSure, object args)
	{
		if (isSure == false)
		{
			return;
		}
		
		TcpRpc.ActionId actionId = TcpRpc.ActionId.LeagueKick;
		
		List<object> list = new List<object>();
		list.Add(Convert.ToInt32(Member.Id));
		
		TcpRpc.Call(actionId, list);
	}
	
	/// <summary>
	/// Waits until the end of the frame, then replaces the popup's onChange list, so after each
	/// refresh the popup has OnAssignment as its only handler.
	/// </summary>
	private IEnumerator AssignmentBtnCallback()
	{
		yield return new WaitForEndOfFrame();
		
		UIPopupList popupList = assignmentBtnTr.GetComponent<UIPopupList>();
		List<EventDelegate> deleList = new List<EventDelegate>();
		deleList.Add(new EventDelegate(OnAssignment));
		popupList.onChange = deleList;
	}
	
	/// <summary>
	/// Buttons are always hidden first; RefreshPermission runs only when this row is the selected
	/// one, so refreshing data keeps the selected row's actions visible.
	/// </summary>
	public void ApplyData(AllianceMember am)
	{
		Member = am;
		isOffline = (am.OfflineTime > 0);
		string normalFormat = isOffline ? offlineString : onlineString;
		
		nameLabel.text = string.Format(normalFormat, Member.Name);
		levelLabel.text = string.Format(normalFormat, Member.Level.ToString());	
		titleLabel.text = string.Format(normalFormat, AllianceConsts.AllianceTitleMap[Member.Title].ToString());
		expLabel.text = string.Format(normalFormat, Member.Exp.ToString());
		rankLabel.text = string.Format(normalFormat, Member.Rank.ToString());
		offlineLabel.text = string.Format(normalFormat, CalculateOfflineStatue());
		assignmentBtnTr.gameObject.SetActive(false);
		fireBtnTr.gameObject.SetActive(false);
		kickBtnTr.gameObject.SetActive(false);
		visitBtnTr.gameObject.SetActive(false);
		
		
		if (members && members.SelectedItem == this)
		{
			RefreshPermission();
		}
		
	}
	
	/// <summary>
	/// Picks a text band by OfflineTime: 0 means online, values below 1800 give the shortest band,
	/// and from 3600 up the count is OfflineTime divided by the band's unit, e.g. 7200 falls
	/// between 3600 and 86400 and gives 7200 / 3600 = 2 in the hour text.
	/// </summary>
	private string CalculateOfflineStatue()
	{
		if (Member.OfflineTime == 0)
		{
			return "在线";
		}
		else if (Member.OfflineTime < 1800)
		{
			return "离线不足半小时";
		}
		else if (Member.OfflineTime >= 1800 && 
		         Member.OfflineTime < 3600)
		{
			return "离线不足一小时";
		}
		else if (Member.OfflineTime >= 3600 && 
		         Member.OfflineTime < 86400)
		{
			return string.Format("离线超过{0}小时", Member.OfflineTime / 3600);
		}
		else if (Member.OfflineTime >= 86400 && 
		         Member.OfflineTime < 604800)
		{
			return string.Format("离线超过{0}天", Member.OfflineTime / 86400);
		}
		else if (Member.OfflineTime >= 604800 && 
		         Member.OfflineTime < 2592000)
		{
			return string.Format("离线超过{0}周", Member.OfflineTime / 604800);
		}
		else if (Member.OfflineTime >= 2592000 && 
		         Member.OfflineTime < 31104000)
		{
			return string.Format("离线超过{0}月", Member.OfflineTime / 2592000);
		}
		else if (Member.OfflineTime >= 31104000)
		{
			return string.Format("离线超过{0}年", Member.OfflineTime / 31104000);
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Popup entries carry officer counts such as "x/2", so the chosen title is matched by prefix;
	/// any entry that matches none of the three prefixes means Member.
	/// </summary>
	private void OnAssignment()
	{
		AllianceConsts.AllianceTitle title;			
		if(UIPopupList.current.value.StartsWith("会长"))
		{
			title = AllianceConsts.AllianceTitle.President;
		}
		else if (UIPopupList.current.value.StartsWith("副会长"))
		{
			title = AllianceConsts.AllianceTitle.VicePresident;
		}
		else if (UIPopupList.current.value.StartsWith("参谋官"))
		{
			title = AllianceConsts.AllianceTitle.Advisor;
		}
		else
		{
			title = AllianceConsts.AllianceTitle.Member;
		}
		
		string titleName = AllianceConsts.AllianceTitleMap[title];
		
		// Choosing the member's current title closes nothing and sends nothing.
		if (Member.Title == title )
		{
			return;
		}
		
		// The chosen title travels as the dialog's args and is converted to an int in
		// OnAssignmentConfirm.
		AlertDialog.ShowDialog(OnAssignmentConfirm, 
		                       title, 
		                       "提示", 
		                       string.Format("确定任命{0}为{1}", Member.Name, titleName), 
		                       new string[] { "确定", "取消" }, 
		                       AlertDialog.Style.Pay);
		
	}
	
	private void OnAssignmentConfirm(bool issure, object args)
	{
		if (issure == false)
		{
			return;
		}
		
		TcpRpc.ActionId actionId = TcpRpc.ActionId.LeagueAppoint;
		
		List<object> list = new List<object>();
		list.Add(Member.Id);
		list.Add(Convert.ToInt32(args));
		
		TcpRpc.Call(actionId, list);
		
		// The selection is cleared one frame later rather than inside the dialog callback.
		TimeManager.RunAfterFrame(1,
		                          delegate ( object o ) 
		                          {
			members.SetSelectedItem(null);
		}, null);
	}
	
	public void Deselect()
	{
		assignmentBtnTr.gameObject.SetActive(false);
		fireBtnTr.gameObject.SetActive(false);
		kickBtnTr.gameObject.SetActive(false);
		visitBtnTr.gameObject.SetActive(false);
		
		// Puts the row's panel back to depth 1.
		gameObject.GetComponent<UIPanel>().depth = 1;
	}
	
	/// <summary>
	/// NGUI sends OnClick to the clicked object; the owner records the selection first, then this
	/// row shows its actions.
	/// </summary>
	private void OnClick()
	{
		members.SetSelectedItem(this);
		RefreshPermission();
	}
	
	/// <summary>
	/// Nothing is shown on the viewer's own row, where the member id is compared as text with the
	/// stored user id. Any other row gets the visit button. A President can assign any title and
	/// kick anyone; a VicePresident can give Advisor or Member titles and kick, but only on rows
	/// below VicePresident; an Advisor can kick only plain Members; other titles get no actions.
	/// </summary>
	public void RefreshPermission()
	{
		int mid = Member.Id;
		if(mid.ToString() == ClientStore.GetUserId())
		{
			return;
		}
		
		visitBtnTr.gameObject.SetActive(true);

		if (UserData.Instance.Title == AllianceConsts.AllianceTitle.President)
		{
			UIPopupList popupList = assignmentBtnTr.GetComponent<UIPopupList>();
			
			List<string> list = new List<string>();
			list.Add("会长");
			list.Add(string.Format("副会长 {0}/{1}", AllianceDataStore.OfficerAmount(AllianceConsts.AllianceTitle.VicePresident), 2));
			list.Add(string.Format("参谋官 {0}/{1}", AllianceDataStore.OfficerAmount(AllianceConsts.AllianceTitle.Advisor), 2));
			list.Add("联盟成员");
			popupList.items = list;

			assignmentBtnTr.gameObject.SetActive(true);
			kickBtnTr.gameObject.SetActive(true);
			visitBtnTr.gameObject.SetActive(true);
			
			// The coroutine is started only when the button is visible in the hierarchy, which
			// also requires this row to be active.
			if (assignmentBtnTr.gameObject.activeInHierarchy)
			{
				StartCoroutine(AssignmentBtnCallback());
			}
		}
		else if (UserData.Instance.Title == AllianceConsts.AllianceTitle.VicePresident)
		{
			UIPopupList popupList = assignmentBtnTr.GetComponent<UIPopupList>();
			
			List<string> list = new List<string>();
			list.Add(string.Format("参谋官 {0}/{1}", AllianceDataStore.OfficerAmount(AllianceConsts.AllianceTitle.Advisor), 2));
			list.Add("联盟成员");
			popupList.items = list;
			
			assignmentBtnTr.gameObject.SetActive(Member.Title != AllianceConsts.AllianceTitle.President
			                                     && Member.Title != AllianceConsts.AllianceTitle.VicePresident);
			kickBtnTr.gameObject.SetActive(Member.Title != AllianceConsts.AllianceTitle.President
			                               && Member.Title != AllianceConsts.AllianceTitle.VicePresident);
			if (assignmentBtnTr.gameObject.activeInHierarchy)
			{
				StartCoroutine(AssignmentBtnCallback());
			}
		}
		else if (UserData.Instance.Title == AllianceConsts.AllianceTitle.Advisor)
		{
			assignmentBtnTr.gameObject.SetActive(false);
			fireBtnTr.gameObject.SetActive(false);
			kickBtnTr.gameObject.SetActive(Member.Title == AllianceConsts.AllianceTitle.Member);
		}
		else
		{
			assignmentBtnTr.gameObject.SetActive(false);
			fireBtnTr.gameObject.SetActive(false);
			kickBtnTr.gameObject.SetActive(false);
		}
	}
	

}
