/*
 * Handles one soldier slot in the training panel. A tap adds one soldier, and holding the slot
 * keeps adding soldiers at a fixed interval. Added soldiers are counted locally and shown through
 * TrainArmyCtrl, then sent to the server in one RPC when the press ends. Each add is checked
 * against the lock state, a full queue, gas for the whole batch and the building's population cap.
 * UpdateUI must run first, because it sets the type, state, level, gas cost and building logic
 * that the checks use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class DoTrainItem : MonoBehaviour
{
	public string soldierType;
	public SoldierState soldierState;
	public int soldierLevel = -1;
	public string buildKey = string.Empty;

	/// <summary>
	/// Soldiers added during the current press and not yet sent. It is reset to 0 after the RPC.
	/// </summary>
	int addedNum;
	float pressDownTime;
	float pressUpTime;
	/// <summary>
	/// Earliest real time for the next repeated add while the press is held.
	/// </summary>
	float nextClickTime;
	bool curIsDown;
	MilitaryBuilding curBuildLogic;
	/// <summary>
	/// Gas for one soldier at the current level. UpdateUI sets it to 0 for types that are not
	/// UnLocked.
	/// </summary>
	int gasCost;

	void Update()
	{
		DoClickContinuously();
	}

	void DoClickContinuously()
	{
		// While the mission guide blocks this slot, holding it adds nothing.
		if (!BaseMissionGuide.ShouldClickResponse(this.transform))
		{
			return;
		}

		if (curIsDown)
		{
			float curTime = Time.realtimeSinceStartup;
			// Repeats begin after START_CONTINUOUS_CLICK_DELAY and then occur once every
			// CLICK_INTERVAL, using real time so time scale has no effect.
			if (curTime - pressDownTime >= TrainArmyCtrl.START_CONTINUOUS_CLICK_DELAY &&
				curTime >= nextClickTime)
			{
				nextClickTime = curTime + TrainArmyCtrl.CLICK_INTERVAL;
				DoAddSoldier();
			}
		}
	}

	void OnPress(bool isDown)
	{
		if (!BaseMissionGuide.ShouldClickResponse(this.transform))
		{
			return;
		}

		curIsDown = isDown;
		if (isDown)
		{
			pressDownTime = Time.realtimeSinceStartup;
			// 开始连续训练时，不能新增和取消训练
			TrainArmyCtrl.SetCanSyncTrainInfo(false);
		}
		else
		{
			pressUpTime = Time.realtimeSinceStartup;
			// A release before the repeat delay counts as one tap and adds one soldier. A longer
			// hold already added its soldiers in Update.
			if (pressUpTime - pressDownTime < TrainArmyCtrl.START_CONTINUOUS_CLICK_DELAY)
			{
				DoAddSoldier();
			}

			// The whole press goes to the server as one batch.
			if (addedNum > 0)
			{
				TrainSoldier(addedNum);
				addedNum = 0;
			}
			// 结束连续训练时，可以新增和取消训练
			TrainArmyCtrl.SetCanSyncTrainInfo(true);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (curIsDown)
		{
			// Dragging stops the repeat adds, but the release still sends whatever was added.
			curIsDown = false;
		}
	}


	void DoAddSoldier()
	{
		if (!BaseMissionGuide.ShouldClickResponse(this.transform))
		{
			return;
		}

		// Gas is checked for the whole pending batch plus this soldier. With gasCost 20, addedNum
		// 4 and 90 gas, the check is 100 > 90, so OnLessRes runs.
		int tempAddedNum = addedNum + 1;
		if (soldierState != SoldierState.UnLocked)
		{
			OnSoldierLocked();
		}
		else if (curBuildLogic.isTrainListFull())
		{
			OnTrainListFull();
		}
		else if (gasCost * tempAddedNum > Singleton<UserData>.Instance.GetGas())
		{
			OnLessRes();
		}
		else
		{
			// 检查人口是否满足
			string id = UtilString.GetIdFromTypeLevel(soldierType, 1);

			int populationCap = BuildingInfo.GetCapacity(curBuildLogic.ID);
			// Starts from TrainArmyCtrl.curPop() and adds the population of every queued entry,
			// using each entry's amount times its level-1 population.
			int populationNotTrained = TrainArmyCtrl.curPop();
			if (TrainArmyCtrl.curbuildLogic != null)
			{
				foreach (SoldierInfo b in TrainArmyCtrl.curbuildLogic.trainList)
				{
					string bid = UtilString.GetIdFromTypeLevel(b.sType, 1);
					populationNotTrained += b.sMount * ArmyNatureInfo.GetPopulation(bid);
				}
			}

			// With a cap of 50, 48 already counted and a unit of 3, the total is 51 > 50, so the
			// add is refused with a tip.
			if (populationNotTrained + ArmyNatureInfo.GetPopulation(id) > populationCap)
			{
				AudioManager.PlayLessPopulationAudio();

				TinyTip.Instance().SetTip(BuildingInfo.GetName(curBuildLogic.ID) + "人口已达上限，请升级建筑！");
			}
			else
			{
				addedNum++;
				TrainArmyCtrl.AddNewTrainInfo(new SoldierInfo(soldierType, 1));
			}
		}
	}

	void OnSoldierLocked()
	{
		string tip = "";

		// The tip depends on whether any building of type "b1014" exists.
		if (CityBuildingCtrl.Instance.GetCurBuildNumByType("b1014") == 0)
		{
			tip = "请先建造聚变研究所";
		}
		else
		{
			tip = "请到聚变研究所中解锁兵种";
		}
		TinyTip.Instance().SetTip(tip);
	}

	void OnTrainListFull()
	{
		AudioManager.PlayWarningAudio();

		AlertDialog.ShowDialog(
			null,
			null,
			"提示",
			"生产训练队列已满，\n请指挥官先完成现有生产训练！",
			new string[] { "确定" },
			AlertDialog.Style.UnEnough);
	}

	void OnLessRes()
	{
		AudioManager.PlayLessGasAudio();

		AlertDialog.ShowDialog(
			OnGotoShop,
			null,
			"提示",
			"你的天然气不足！",
			new string[] { "去商城", "取消" },
			AlertDialog.Style.Error);
        if (BaseMissionGuide.Instance != null)
        {
            BaseMissionGuide.Instance.Stop();
        }
	}

	/// <summary>
	/// Static because it only closes the training panel and opens the shop.
	/// </summary>
	static void OnGotoShop(bool isSure, object args)
	{
		if (isSure)
		{
			TrainArmyCtrl.CloseOnly();
			Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.CashShop_OpenResShop);
		}
	}

	void OnLessPopulation()
	{
		AudioManager.PlayLessPopulationAudio();

		TinyTip.Instance().SetTip("人口不足，需要更多的补给站！");

        if (BaseMissionGuide.Instance != null)
        {
            BaseMissionGuide.Instance.OnLessPopulation(soldierType);
        }
	}

	void TrainSoldier(int num)
	{
		List<object> param = new List<object>();

		param.Add(buildKey);
		param.Add(soldierType);
		// The server receives the building key, the soldier type and the batch count, in that
		// order.
		param.Add(num);
		
		TcpRpc.Call(RpcDispatch.RPC_SERVER_DO_TRAIN_ARMY, param);
	}

	public void UpdateUI(string sType, string bldKey)
	{
		soldierType = sType;
		soldierState = Singleton<UserData>.Instance.GetCustSoldierState(sType);
		soldierLevel = Singleton<UserData>.Instance.GetSoldierLevel(sType);
		buildKey = bldKey;

		// Reset first so locked types carry no gas cost into DoAddSoldier.
		gasCost = 0;

		curBuildLogic = TrainArmyCtrl.curbuildLogic;

		UILabel lvLable = this.transform.Find("star").GetComponent<UILabel>();
		UISprite soldierIcon = this.transform.Find("SoldierIcon").GetComponent<UISprite>();
		UILabel numLable = this.transform.Find("Num").GetComponent<UILabel>();
		UILabel nameLable = this.transform.Find("Name").GetComponent<UILabel>();
		UISprite iconLable = this.transform.Find("icon").GetComponent<UISprite>();
		UILabel tipLable = this.transform.Find("Tip").GetComponent<UILabel>();
		tipLable.text = ArmyNatureInfo.GetGrams(UtilString.GetIdFromTypeLevel(sType, 1));
		nameLable.text = ArmyNatureInfo.GetName(UtilString.GetIdFromTypeLevel(soldierType, 1));

		if (soldierState == SoldierState.UnLocked)
		{
			// Slot 1 of the train cost is used as the gas per soldier.
			gasCost = ArmyNatureInfo.GetTrainCost(UtilString.GetIdFromTypeLevel(soldierType, soldierLevel))[1];
			soldierIcon.spriteName = soldierType;
			numLable.text = UtilMath.FormatDouHao(gasCost);
			lvLable.text = soldierLevel.ToString();
			lvLable.gameObject.SetActive(true);
		}
		else
		{
			soldierIcon.spriteName = string.Format("{0}_{1}", soldierType, 1);
			numLable.text = string.Empty;
			iconLable.spriteName = "None";
			lvLable.gameObject.SetActive(false);
		}

		var infoBtn = this.transform.Find("InfoBtn");
		// Levels of 0 or below use level 1 so the info button always has an id.
		int tempLevel = (soldierLevel <= 0) ? 1 : soldierLevel;
		string tempId = UtilString.GetIdFromTypeLevel(soldierType, tempLevel);
		string btnPath = UtilUnity.GetFullPath(infoBtn);
		ArrayList args = new ArrayList();
		args.Add(tempId);
		UIEventManager.RegisterClickEvent(btnPath, ShowSoldierinfo, args);
	}

	public void ShowSoldierinfo(object args)
	{
		ArrayList ag = args as ArrayList;
		string id = ag[0].ToString();

		TrainArmyCtrl.CloseOnly();

		Sword.ArmyInfo armyInfo = Sword.Singleton<Sword.ArmyModel>.Instance.GetArmy(id);
		Sword.Singleton<Sword.ViewMgr>.Instance.Open<Sword.ArmyInfoPanel>(new object[]{
			armyInfo,
			Sword.ViewMgr.Old.TrainArmyCtrl.ToString()
		});
	}

	public void OnCloseSoldierInfo(object args)
	{
		Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.TrainArmyCtrl);
	}
}
