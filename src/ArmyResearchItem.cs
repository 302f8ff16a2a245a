/*
 * Drives one row of the army research panel for the soldier type in ArmyId. Init finds the child
 * widgets and registers the click handlers. Refresh then works out the row's SoldierState from the
 * level, the type's max level and the research building's level, loads costs and duration, and
 * shows the detail, tip or researching parts to match. Button clicks check state and resources,
 * show dialogs, and send begin, cancel or finish requests through TcpRpc, each behind its own
 * one-second lock. BeginResearch and DoneResearch switch the row between its researching and idle
 * looks and notify the mission guide when one exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class ArmyResearchItem : MonoBehaviour
{
	/// <summary>
	/// Grey at half alpha, written as 0–255 channel values divided down to Unity's 0–1 range.
	/// </summary>
	public Color DisableColor = new Color(111f / 255, 111f / 255, 111f / 255, 128f / 255);
	public Color ActiveColor = Color.white;

	public string ArmyId;

	public int CurrentLevel;

	public int CostMineral;

	public int CostGas;

	public int CostDark;

	public int ResearchDuration;

	public Transform ArmyResearchDetail;

	public Transform Tip;
	public Transform Researching;

	public Transform ArmyResearchProgress;

	public UISprite ArmyIcon;

	public UILabel Level;

	public UILabel ResearchDurationLabel;

	public UILabel CostMineralLabel;

	public UILabel CostGasLabel;

	public UILabel CostDarkLabel;

	public UISlider ProgressBar;
	public UILabel RemainDuration;

	public Transform ResearchButton;

	public Transform CancelButton;
	public Transform FinishButton;

	public UISprite ResearchSprite;

	public UISprite ResearchSprite_Dis;

	public UILabel ResearchLabel;

	/// <summary>
	/// Set in Init from CityBuildingCtrl. Its State, Level, UID and research start time and
	/// duration feed the button state, the unlock check, the RPC params and the remaining-time
	/// sums.
	/// </summary>
	public BuildingBase FusionResearcher;

	/// <summary>
	/// Building level needed for the next step, read from ArmyResearchInfo for the soldier id that
	/// Refresh picks.
	/// </summary>
	public int ResearcherLevelLimit;

	/// <summary>
	/// Refresh only ever assigns Top and never clears it, so a row that reached Top keeps that
	/// state through later Refresh calls.
	/// </summary>
	public SoldierState State;

	/// <summary>
	/// The cancel path sets this and the begin path clears it. DoneResearch only shows its success
	/// tip while it is false.
	/// </summary>
	bool hideTips = false;
	/// <summary>
	/// True while the finish-now dialog is open. Update polls the remaining time only in that case.
	/// </summary>
	bool isFinishImmediatelyDialogOpening = false;

	void Update()
	{
		// Lets the rest of the method run on one frame in ten.
		if (Time.frameCount % 10 != 0)
		{
			return;
		}

		if (!isFinishImmediatelyDialogOpening)
		{
			return;
		}

		// Remaining seconds on the server clock. For example, start 1000, duration 300 and server
		// time 1250 leave 50, so the dialog stays open; at 1300 the value is 0 and the dialog
		// closes.
		int remainTime = FusionResearcher.ResearchStartTime + FusionResearcher.ResearchDuration - TimeManager.GetServerTime();
		if (remainTime <= 0)
		{
			AlertDialog.Close();
			isFinishImmediatelyDialogOpening = false;
		}
		else
		{
			// Rewrites the dialog text on each poll with the same 0 cost that OnFinish showed.
			int costSoldiers = 0;
			AlertDialog.setMsg(string.Format("是否花费{0}军费立即完成研究", UtilString.FormatGreen(costSoldiers.ToString())));
		}
	}

	/// <summary>
	/// Must run before Refresh and before any click, since both use the widgets and
	/// FusionResearcher found here. Every widget is found by a fixed child path under this row.
	/// </summary>
	public void Init()
	{
		//armyIcon
		FusionResearcher = CityBuildingCtrl.Instance.FusionResearcher;
		ArmyIcon = transform.Find("ArmyIcon/Icon").GetComponent<UISprite>();
		Level = transform.Find("ArmyIcon/Level").GetComponent<UILabel>();

		ArmyResearchDetail = transform.Find("ArmyResearchDetail");
		Tip = transform.Find("Tip");
		Researching = transform.Find("Researching");
		// The researching part starts hidden, and Refresh or BeginResearch shows it later.
		Researching.gameObject.SetActive(false);

		ResearchDurationLabel = transform.Find("ArmyResearchDetail/Duration").GetComponent<UILabel>();
		CostMineralLabel = transform.Find("ArmyResearchDetail/CostMineral/Price").GetComponent<UILabel>();
		CostDarkLabel = transform.Find("ArmyResearchDetail/CostDark/Price").GetComponent<UILabel>();
		CostGasLabel = transform.Find("ArmyResearchDetail/CostGas/Price").GetComponent<UILabel>();
		ArmyResearchProgress = transform.Find("ArmyResearchProgress");
		ProgressBar = transform.Find("ArmyResearchProgress").GetComponent<UISlider>();
		RemainDuration = transform.Find("ArmyResearchProgress/Remain").GetComponent<UILabel>();

		ResearchButton = transform.Find("ActionButton/ResearchBtn");
		CancelButton = transform.Find("ActionButton/CancelBtn");
		FinishButton = transform.Find("ActionButton/FinishBtn");
		ResearchSprite = transform.Find("ActionButton/ResearchBtn/Research").GetComponent<UISprite>();
		ResearchSprite_Dis = transform.Find("ActionButton/ResearchBtn/Research_Dis").GetComponent<UISprite>();
		ResearchLabel = transform.Find("ActionButton/ResearchBtn/Label").GetComponent<UILabel>();

		// Clicks are registered by the widget's full hierarchy path, so each row's buttons map to
		// that row's handlers.
		string iconPath = UtilUnity.GetFullPath(ArmyIcon.transform);
		UIEventManager.RegisterClickEvent(iconPath, OnShowArmyInfo);

		string researchPath = UtilUnity.GetFullPath(ResearchButton);
		UIEventManager.RegisterClickEvent(researchPath, OnResearch);
		string cancelPath = UtilUnity.GetFullPath(CancelButton);
		UIEventManager.RegisterClickEvent(cancelPath, OnCancel);
		string finishPath = UtilUnity.GetFullPath(FinishButton);
		UIEventManager.RegisterClickEvent(finishPath, OnFinish);
	}

	/// <summary>
	/// Negative levels are clamped to 0 first. The method then picks the soldier id, reads cost,
	/// limit and duration from the info tables, and sets State and the visible parts from them. It
	/// ends by refreshing the button.
	/// </summary>
	public void Refresh(int level)
	{
		level = Math.Max(0, level);

		// The max level is looked up through the level-1 id of the type, so every level shares one
		// limit.
		if (level >= ArmyNatureInfo.GetMaxLevel(UtilString.GetIdFromTypeLevel(ArmyId, 1)))
		{
			State = SoldierState.Top;
		}

		// Uses the id of the next step, so a row at level 3 shows the price and time of level 4.
		string soldierId = UtilString.GetIdFromTypeLevel(ArmyId, (level == -1) ? (level + 2) : (level + 1));
		if (State == SoldierState.Top)
		{
			// At the top level there is no next step, so the current level's id is used. With a
			// max of 5 and level 5, this reads the level-5 id.
			soldierId = UtilString.GetIdFromTypeLevel(ArmyId, level);
		}
		CurrentLevel = level;
		// A Top row costs nothing. Otherwise the cost list is read by slot: 0 is mineral, 1 is gas
		// and 3 is dark. Slot 2 is not read here; OnResearchInsufficientRes and OnFinishConfirm
		// place their gold figure in that slot.
		var cost = (State == SoldierState.Top) ? new List<int>(new int[] { 0, 0, 0, 0 }) : ArmyResearchInfo.GetCost(soldierId);

		CostMineral = cost[0];
		CostGas = cost[1];
		CostDark = cost[3];
		ResearcherLevelLimit = ArmyResearchInfo.GetResearchLevelLimit(soldierId);

		// state.
		if (State != SoldierState.Top)
		{
			// If the research building is below ResearcherLevelLimit, the row is UnActive.
			// Otherwise level 0 makes it Locked and any higher level makes it UnLocked.
			if ((level < 0) || (FusionResearcher.Level < ResearcherLevelLimit))
			{
				State = SoldierState.UnActive;
			}
			else if (level == 0)
			{
				State = SoldierState.Locked;
			}
			else
			{
				State = SoldierState.UnLocked;
			}
		}

		// level
		Level.text = String.Format("{0}", (level < 0) ? 0 : level);
		ResearchDuration = (State == SoldierState.Top) ? 0 : ArmyResearchInfo.GetCostTime(soldierId);
		ResearchDurationLabel.text = String.Format("[00FF00]{0}[-]", UtilMath.FormatCdTime(ResearchDuration));

		int curSoldier = Singleton<UserData>.Instance.GetMineral();
		// Each price turns red when the player holds less than it costs. For example, 80 mineral
		// against a cost of 100 shows red.
		CostMineralLabel.text = (curSoldier < CostMineral ? "[FF0000]" : "[FFFFFF]") + CostMineral.ToString();

		int curDark = Singleton<UserData>.Instance.GetDarkMatter();
		CostDarkLabel.text = (curDark < CostDark ? "[FF0000]" : "[FFFFFF]") + CostDark.ToString();

		int curGas = Singleton<UserData>.Instance.GetGas();
		CostGasLabel.text = (curGas < CostGas ? "[FF0000]" : "[FFFFFF]") + CostGas.ToString();
		// The button label has three texts: one for Top, one for level 0 or lower, and one for
		// higher levels.
		ResearchLabel.text = (State == SoldierState.Top) ? "已满级" : ((level <= 0) ? "解锁" : "升级");

		if (State == SoldierState.Top)
		{
			ArmyResearchDetail.gameObject.SetActive(false);
			ResearchButton.gameObject.SetActive(false);
			Tip.gameObject.SetActive(true);
			Tip.gameObject.GetComponent<UILabel>().text = "研究已满级";
			Researching.gameObject.SetActive(false);
			ArmyIcon.spriteName = string.Format("{0}_{1}", ArmyId, 1);
		}
		else if (State == SoldierState.UnActive)
		{
			ArmyResearchDetail.gameObject.SetActive(false);
			ResearchButton.gameObject.SetActive(false);
			Tip.gameObject.SetActive(true);
			Tip.gameObject.GetComponent<UILabel>().text = string.Format("需要研究所\n达到{0}级", ResearcherLevelLimit.ToString());
			Researching.gameObject.SetActive(false);
			ArmyIcon.spriteName = string.Format("{0}_{1}", ArmyId, 1);
		}
		else if (ArmyResearchCtrl.Instance.CurrentProcessingItem != this)
		{
			ArmyResearchDetail.gameObject.SetActive(true);
			ResearchButton.gameObject.SetActive(true);
			Tip.gameObject.SetActive(false);
			Researching.gameObject.SetActive(false);
			// Rows above level 0 use the bare type sprite, and the rest use the "_1" variant.
			ArmyIcon.spriteName = level > 0 ? ArmyId : string.Format("{0}_{1}", ArmyId, 1);
		}
		else
		{
			ArmyResearchDetail.gameObject.SetActive(false);
			ResearchButton.gameObject.SetActive(false);
			Researching.gameObject.SetActive(true);
			Tip.gameObject.SetActive(false);
			ArmyIcon.spriteName = level > 0 ? ArmyId : string.Format("{0}_{1}", ArmyId, 1);
		}

		RefreshResearchButton();
	}

	public void RefreshResearchButton()
	{
		// refresh button.
		if ((FusionResearcher.State == BuildingState.Researching)
			|| (State == SoldierState.UnActive)
			|| State == SoldierState.Top)
		{
			this.ResearchSprite.gameObject.SetActive(false);
			this.ResearchSprite_Dis.gameObject.SetActive(true);
		}
		else
		{
			this.ResearchSprite.gameObject.SetActive(true);
			this.ResearchSprite_Dis.gameObject.SetActive(false);
		}

		// Only a busy research building turns off the collider. UnActive and Top rows stay
		// clickable, so OnResearch can explain why research is refused.
		ResearchButton.GetComponent<BoxCollider>().enabled = (FusionResearcher.State != BuildingState.Researching);
	}

	public void BeginResearch()
	{
		ArmyResearchDetail.gameObject.SetActive(false);
		Researching.gameObject.SetActive(true);
		ResearchButton.gameObject.SetActive(false);
		FinishButton.gameObject.SetActive(false);
		// Records this row as in progress, which the next Refresh uses to choose the researching
		// look.
		ArmyResearchCtrl.Instance.CurrentProcessingItem = this;
        if (BaseMissionGuide.Instance != null)
        {
            BaseMissionGuide.Instance.OnBeginResearch(this);
        }
	}

	public void DoneResearch()
	{
		ArmyResearchDetail.gameObject.SetActive(true);
		Researching.gameObject.SetActive(false);
		ResearchButton.gameObject.SetActive(true);
		FinishButton.gameObject.SetActive(false);
		AudioManager.PlayRearchOrUnlockFinishAudio();
        if (BaseMissionGuide.Instance != null)
        {
            BaseMissionGuide.Instance.OnDoneResearch(this);
        }

		// Skipped after a cancel, because OnCancelConfirm sets hideTips.
		if (!hideTips)
		{
			if (CurrentLevel == 0)
			{
				TinyTip.Instance().SetTip(ArmyNatureInfo.GetName(UtilString.GetIdFromTypeLevel(ArmyId, CurrentLevel)) + "解锁成功!");
			}
			else
			{
				// The tip names the level after CurrentLevel, so CurrentLevel 2 reports level 3 as
				// researched.
				TinyTip.Instance().SetTip(ArmyNatureInfo.GetName(UtilString.GetIdFromTypeLevel(ArmyId, CurrentLevel)) + (CurrentLevel + 1).ToString() + "级已经研究成功!");
			}
		}
	}

	/// <summary>
	/// Checks run in order: Top, UnActive, then resources. The request is sent only when every
	/// check passes.
	/// </summary>
	void OnResearch(object args)
	{
		if (State == SoldierState.Top)
		{
			AudioManager.PlayWarningAudio();

			AlertDialog.ShowDialog(
				null,
				null,
				"提示",
				"研究已满级",
				new string[] { "确定" },
				AlertDialog.Style.UnEnough);

			return;
		}
		if (State == SoldierState.UnActive)
		{
			AudioManager.PlayWarningAudio();

			AlertDialog.ShowDialog(
						 null,
						 null,
						 "提示",
						 string.Format("聚变研究所需达{0}级", UtilString.FormatGreen(ResearcherLevelLimit.ToString())),
						 new string[] { "确定" },
						 AlertDialog.Style.UnEnough);
			return;
		}

		// Both mineral and gas short gets the general message. The branches below cover single
		// shortfalls, checked in the order mineral, gas, dark.
		if (CostMineral > Singleton<UserData>.Instance.GetMineral() && CostGas > Singleton<UserData>.Instance.GetGas())
		{
			AudioManager.PlayWarningAudio();

			AlertDialog.ShowDialog(
				OnGotoShop,
				null,
				"提示",
				"您的资源不足!",
				new string[] { "去商城", "取消" },
				AlertDialog.Style.Error);
            if (BaseMissionGuide.Instance != null)
            {
                BaseMissionGuide.Instance.Stop();
            }
		}
		else if (CostMineral > Singleton<UserData>.Instance.GetMineral())
		{
			AudioManager.PlayLessMineralAudio();

			AlertDialog.ShowDialog(
				OnGotoShop,
				null,
				"提示",
				"您的水晶不足!",
				new string[] { "去商城", "取消" },
				AlertDialog.Style.Error);
            if (BaseMissionGuide.Instance != null)
            {
                BaseMissionGuide.Instance.Stop();
            }
		}
		else if (CostGas > Singleton<UserData>.Instance.GetGas())
		{
			AudioManager.PlayLessGasAudio();

			// Sets CashShop.ScollToCas before the dialog offers the shop.
			CashShop.ScollToCas = true;

			AlertDialog.ShowDialog(
				OnGotoShop,
				null,
				"提示",
				"您的天然气不足!",
				new string[] { "去商城", "取消" },
				AlertDialog.Style.Error);
            if (BaseMissionGuide.Instance != null)
            {
                BaseMissionGuide.Instance.Stop();
            }
		}
		else if (CostDark > Singleton<UserData>.Instance.GetDarkMatter())
		{
			AlertDialog.ShowDialog(
				OnGotoGoldenCompass,
				null,
				"提示",
				"[FF0000]暗物质不足无法解锁![-]",
				new string[] { "快速获得", "取消" },
				AlertDialog.Style.Error);
            if (BaseMissionGuide.Instance != null)
            {
                BaseMissionGuide.Instance.Stop();
            }
		}
		else
		{
            // Zero gold means the request adds no gold payment.
            SendResearchRequest(0);

			{
				AudioManager.PlaySecondLevelBtnAudio();
			}
		}
	}

	/// <summary>
	/// Set for one second after each begin request, and further begin requests are dropped while it
	/// is set.
	/// </summary>
	bool isFreezeResearch = false;
	IEnumerator WaitForResearchFreezeTime()
	{
		isFreezeResearch = true;
		yield return new WaitForSeconds(1f);
		isFreezeResearch = false;
	}

	void OnExceedResourceLimit(bool issure, object args)
	{
		if (!issure)
		{
			return;
		}
	}

	/// <summary>
	/// Hides the research panel before opening the resource shop, and only on a confirmed answer.
	/// </summary>
	void OnGotoShop(bool isSure, object args)
	{
		if (isSure)
		{
			ArmyResearchCtrl.Hide();
			Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.CashShop_OpenResShop);
		}
	}

	void OnGotoGoldenCompass(bool isSure, object args)
	{
		if (isSure)
		{
			ArmyResearchCtrl.Hide();
			GoldenCompass.Open();
		}
	}

	void OnResearchInsufficientRes(bool isSure, object args)
	{
		AlertDialog.Close();
		if (!isSure)
		{
			return;
		}

		// args is an ArrayList whose first item is the gold amount. It goes into slot 2 of the
		// price, and the request is sent only if IsSufficientResources accepts it.
		int gold = Convert.ToInt32(((ArrayList)args)[0]);
		var price = new List<int>(new int[] { 0, 0, gold, 0 });
		if (Singleton<UserData>.Instance.IsSufficientResources(price, null, OnInsufficientGold))
		{
			SendResearchRequest(gold);
		}
	}

	void OnResearchInsufficientDark(bool isSure, object args)
	{

	}

	void SendResearchRequest(int gold)
	{
		// Cleared before the lock check, so even a dropped request re-enables the success tip.
		hideTips = false;

		if (isFreezeResearch)
		{
			return;
		}

		StartCoroutine(WaitForResearchFreezeTime());

        List<object> param = new List<object>();

		// The server receives the building UID, the soldier type and the gold, in that order.
		param.Add(FusionResearcher.UID);
		param.Add(ArmyId);
		param.Add(gold);

		TcpRpc.Call(RpcDispatch.RPC_SERVER_BEGIN_RESEARCH, param);
	}

	public void OnCancel(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();

		AlertDialog.ShowDialog(
			this.OnCancelConfirm,
			null,
			"提示",
			"是否取消研究，将返还50%费用",
			new string[] { "确定", "取消" },
			AlertDialog.Style.UnEnough);
	}

	bool isFreezeCancelResearch = false;
	IEnumerator WaitForCancelResearchFreezeTime()
	{
		isFreezeCancelResearch = true;
		yield return new WaitForSeconds(1f);
		isFreezeCancelResearch = false;
	}
	void OnCancelConfirm(bool isSure, object args)
	{
		if (!isSure)
		{
			return;
		}

		// Set before the lock check, so DoneResearch stays quiet even if this cancel request is
		// dropped.
		hideTips = true;

		if (isFreezeCancelResearch)
		{
			return;
		}

		StartCoroutine(WaitForCancelResearchFreezeTime());

		List<object> param = new List<object>();

		param.Add(FusionResearcher.UID);
		param.Add(ArmyId);

		TcpRpc.Call(RpcDispatch.RPC_SERVER_CANCEL_RESEARCH, param);
	}

	public void OnFinish(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();

		int remainTime = FusionResearcher.ResearchStartTime + FusionResearcher.ResearchDuration - TimeManager.GetServerTime();
		int cost = 0;
		AlertDialog.ShowDialog(
			this.OnFinishConfirm,
			cost,
			"提示",
			string.Format("是否花费{0}军费立即完成研究", UtilString.FormatGreen(cost.ToString())),
			new string[] { "确定", "取消" },
			AlertDialog.Style.Pay);

		// Set after the dialog opens, so Update starts refreshing or closing it from the next
		// polled frame.
		isFinishImmediatelyDialogOpening = true;
	}

	bool isFreezeFinishResearch = false;
	IEnumerator WaitForFinishResearchFreezeTime()
	{
		isFreezeFinishResearch = true;
		yield return new WaitForSeconds(1f);
		isFreezeFinishResearch = false;
	}

	void OnFinishConfirm(bool isSure, object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();
		// Cleared on either answer, so Update stops polling once the dialog is dismissed.
		isFinishImmediatelyDialogOpening = false;

		if (!isSure)
		{
			return;
		}

		int remainTime = FusionResearcher.ResearchStartTime + FusionResearcher.ResearchDuration - TimeManager.GetServerTime();
		int cost = 0;
		// The finish cost sits in slot 2, the same slot used for gold in
		// OnResearchInsufficientRes.
		var price = new List<int>(new int[] { 0, 0, cost, 0 });
		if (Singleton<UserData>.Instance.IsSufficientResources(price, null, OnInsufficientGold))
		{
			SendFinishResearchRequest();
		}
	}

	void SendFinishResearchRequest()
	{
		if (isFreezeFinishResearch)
		{
			return;
		}

		StartCoroutine(WaitForFinishResearchFreezeTime());

		List<object> param = new List<object>();

		param.Add(FusionResearcher.UID);
		param.Add(ArmyId);

		TcpRpc.Call(RpcDispatch.RPC_SERVER_FINISH_RESEARCH, param);
	}

	void OnShowArmyInfo(object args)
	{
		AudioManager.PlaySecondLevelBtnAudio();

		ArmyResearchCtrl.CloseFromotheModule();
		// Opening the info view is deferred with a zero delay until after the panel closes.
		TimeManager.RunAfterTime(0, OnHideDone, null);
	}

	void OnHideDone(object param)
	{
		int level = Singleton<UserData>.Instance.GetSoldierLevel(ArmyId);
		// Levels of 0 or below use level 1, so locked types still have an id to show.
		level = level > 0 ? level : 1;
		string id = UtilString.GetIdFromTypeLevel(ArmyId, level);

		Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.SoldierInfoCtrl, new object[]{
			id,
			new SoldierInfoCtrl.CloseCallBack(OnSoldierInfoCallBack),
			null
		});
	}

	/// <summary>
	/// Passed to the soldier info view as its close callback, and it reopens the research panel.
	/// </summary>
	public static void OnSoldierInfoCallBack(object args)
	{
		Sword.Singleton<Sword.ViewMgr>.Instance.Open(ViewMgr.Old.ArmyResearchCtrl_Show);
	}

	void OnInsufficientGold(bool isSure, object args)
	{
		// Closes the dialog; the answer is not used further.
		AlertDialog.Close();
		if (!isSure)
		{
			return;
		}
	}
}
