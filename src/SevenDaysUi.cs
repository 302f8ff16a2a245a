/*
 * Drives the seven-day event panel from SevenDaysEvent.Instance. Init must run first: it binds
 * child objects by fixed paths, initialises the five task items and registers click handlers.
 * ApplyData then shows the event's current day. The left and right buttons cycle CurrentUiDay
 * through 1 to 8: days 1 to 7 show that day's tasks and day 8 shows the final reward panel.
 * Picking a reward sends an RPC and updates the local flags at once, without waiting for a reply.
 */
using UnityEngine;
using Sword;
using System.Collections.Generic;

public class SevenDaysUi : MonoBehaviour
{
	public Transform Tasks;
	public Transform SenventhPanel;

	public Transform InstructionBtn;
	public Transform InstructionTr;
	public UILabel Instruction;
	public Transform InstructionTrBg;

	public Transform PickBtn;
	public UISprite PickBtnSprite;
	public UILabel PickBtnLabel;

	public Transform GasTr;
	public UILabel Gas;

	public Transform MineralTr;
	public UILabel Mineral;

	public Transform GoldTr;
	public UILabel Gold;

	public Transform Left;
	public Transform Right;
	public UILabel Day;

	public Transform Loading;
	public Transform CloseBtn;

	public Transform Reward;
	public UILabel Desc;
	public UILabel DescTitle;
	public UISprite RewardIcon;

	public Transform DailyTaskBtn;

	/// <summary>
	/// Stays -1 until ApplyData copies the event's day. Rewards and RewardStatus are read at
	/// CurrentUiDay - 1 but Days at CurrentUiDay itself, so day 3 reads Rewards[2] and Days[3].
	/// </summary>
	public int CurrentUiDay = -1;

	public List<SevenDaysEventItemUi> UiItems;

	/// <summary>
	/// Maps an item id to the widget showing it. It is null until ApplayItems first runs, so
	/// UpdateItem must not be called before then.
	/// </summary>
	public Dictionary<int, SevenDaysEventItemUi> UiItemsMap;

	public void Init()
	{
		this.Tasks = transform.Find("Tasks");
		this.SenventhPanel = this.transform.Find("7thReward");

		this.Desc = this.SenventhPanel.Find("Desc").GetComponent<UILabel>();
		this.DescTitle = this.SenventhPanel.Find("DescTitle").GetComponent<UILabel>();
		this.RewardIcon = this.SenventhPanel.Find("IconInfo/Icon").GetComponent<UISprite>();

		this.InstructionBtn = transform.Find("instructionBtn");
		this.Instruction = transform.Find("instruction/label").GetComponent<UILabel>();
		this.InstructionTr = transform.Find("instruction");
		// The instruction popup starts hidden; the instruction button shows it and a click on its
		// bg hides it again.
		InstructionTr.gameObject.SetActive(false);
		this.InstructionTrBg = transform.Find("instruction/bg");

		this.DailyTaskBtn = transform.Find("DailyTask");

		this.PickBtn = transform.Find("Pick");
		this.PickBtnSprite = transform.Find("Pick/bg").GetComponent<UISprite>();
		this.PickBtnLabel = transform.Find("Pick/label").GetComponent<UILabel>();

		this.Reward = transform.Find("Rewards");
		this.Gas = transform.Find("Rewards/Gas/Label").GetComponent<UILabel>();
		this.GasTr = transform.Find("Rewards/Gas");
		this.Mineral = transform.Find("Rewards/Mineral/Label").GetComponent<UILabel>();
		this.MineralTr = transform.Find("Rewards/Mineral");
		this.Gold = transform.Find("Rewards/Gold/Label").GetComponent<UILabel>();
		this.GoldTr = transform.Find("Rewards/Gold");
		
		this.Left = transform.Find("Left");
		this.Right = transform.Find("Right");
		
		this.Day = transform.Find("Tasks/Day/Value").GetComponent<UILabel>();

		this.Loading = transform.Find("Loading");
		this.CloseBtn = transform.Find("CloseBtn");
		
		this.UiItems = new List<SevenDaysEventItemUi>();
		this.UiItems.Add(transform.Find("Tasks/Items/Item 0").GetComponent<SevenDaysEventItemUi>());
		this.UiItems.Add(transform.Find("Tasks/Items/Item 1").GetComponent<SevenDaysEventItemUi>());
		this.UiItems.Add(transform.Find("Tasks/Items/Item 2").GetComponent<SevenDaysEventItemUi>());
		this.UiItems.Add(transform.Find("Tasks/Items/Item 3").GetComponent<SevenDaysEventItemUi>());
		this.UiItems.Add(transform.Find("Tasks/Items/Item 4").GetComponent<SevenDaysEventItemUi>());
		foreach (SevenDaysEventItemUi item in this.UiItems)
		{
			item.Init();
		}
		
		// Each handler is registered under the object's full hierarchy path.
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(this.InstructionBtn), OnInstruction, null, -1);
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(this.InstructionTrBg), OnCloseInstruction, null, -1);

		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(this.PickBtn), OnPickReward, null, -1);
		
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(this.Left), OnPreviousDay, null, -1);
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(this.Right), OnNextDay, null, -1);
		
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(this.CloseBtn), OnClose, null, -1);
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(this.DailyTaskBtn), OpenDailyTask, null, -1);

	}

	void OpenDailyTask(object args)
	{
		this.gameObject.SetActive(false);
		Singleton<ViewMgr>.Instance.Open<TaskPanel>();
	}

	void OnClose(object args)
	{
		this.gameObject.SetActive(false);
		Singleton<ViewMgr>.Instance.Open (ViewMgr.Old.MainInfo_JustOpen);
	}

	public void ApplyData()
	{
		this.CurrentUiDay = SevenDaysEvent.Instance.CurrentDay;

		ApplayRewards();

		this.Instruction.text = SevenDaysEvent.Instance.Instruction;
		
		// Day 8 or later returns after showing the final panel and pick button, skipping the day
		// label, the task items and the reward status. Rewards were already filled above, so
		// Rewards needs an entry at CurrentDay - 1.
		if(this.CurrentUiDay >= 8)
		{
			this.PickBtn.gameObject.SetActive(true);
			this.Tasks.gameObject.SetActive(false);
			this.SenventhPanel.gameObject.SetActive(true);

			this.Loading.gameObject.SetActive(false);
			return;
		}

		this.Day.text = this.FormatDay();
		
		this.Tasks.gameObject.SetActive(true);
		this.SenventhPanel.gameObject.SetActive(false);

		ApplayItems();

		// The reward flags arrive after the task data on the first load.
		if (SevenDaysEvent.Instance.RewardStatus != null)
		{
			UpdateRewardStatus();
		}
		
		this.Loading.gameObject.SetActive(false);
	}

	public void UpdateItem(SevenDaysEventItem item)
	{
		if(!this.UiItemsMap.ContainsKey(item.Id))
		{
			return;
		}

		this.UiItemsMap[item.Id].ApplyData(item);
	}

	public void UpdateRewardStatus()
	{
		if(this.CurrentUiDay < 8)
		{
			// The sprite is button_01 when the day's reward is already picked or the day is
			// finished, else button_04; the label reflects only whether it was picked.
			this.PickBtnSprite.spriteName = SevenDaysEvent.Instance.RewardStatus[this.CurrentUiDay - 1] == true ? "button_01" : (SevenDaysEvent.Instance.IsDayFinish(this.CurrentUiDay) ? "button_01" : "button_04");
			this.PickBtnLabel.text = SevenDaysEvent.Instance.RewardStatus[this.CurrentUiDay - 1] == true ? "已 领" : "领 取";
		}
		else
		{
			// Final reward: button_01 only while it can be picked and has not been picked yet.
			this.PickBtnSprite.spriteName = SevenDaysEvent.Instance.IsFinalRewardCanPick && !SevenDaysEvent.Instance.IsFinalRewardPicked ? "button_01" : "button_04";
			this.PickBtnLabel.text = "领 取";
		}
	}

	public void ApplayRewards()
	{
		// Each day's entry lists mineral, gas and gold amounts in that order. When both mineral
		// and gas are 0, both are hidden and gold moves to x 0, so {0, 0, 50} shows only the gold
		// amount 50.
		List<object> daily = (List<object>)SevenDaysEvent.Instance.Rewards[this.CurrentUiDay - 1];

		this.Mineral.text = daily[0].ToString();
		this.Gas.text = daily[1].ToString();
		this.Gold.text = daily[2].ToString();

		if(System.Convert.ToInt32(daily[0]) == 0 && System.Convert.ToInt32((daily[1])) == 0)
		{
			this.MineralTr.gameObject.SetActive(false);
			this.GasTr.gameObject.SetActive(false);
			this.GoldTr.localPosition = new Vector3(0f, -207.23f);
		}
		else
		{
			this.MineralTr.gameObject.SetActive(true);
			this.GasTr.gameObject.SetActive(true);
			this.GoldTr.localPosition = new Vector3(290f, -207.23f);
		}
	}

	private void ApplayItems()
	{
		// Every widget is hidden and the map is rebuilt, so items from the previous day never stay
		// visible. A day may list at most five ids, one per widget, and a repeated id makes
		// Dictionary.Add throw.
		foreach (SevenDaysEventItemUi uiItem in this.UiItems)
		{
			uiItem.gameObject.SetActive(false);
		}

		this.UiItemsMap = new Dictionary<int, SevenDaysEventItemUi>();
		List<int> itemIds = SevenDaysEvent.Instance.Days[this.CurrentUiDay];
		for (int i = 0; i < itemIds.Count; i++)
		{
			this.UiItems[i].ApplyData(SevenDaysEvent.Instance.Items[itemIds[i]]);
			this.UiItemsMap.Add(itemIds[i], this.UiItems[i]);
			this.UiItems[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Days outside 1 to 7, including the final day 8, get an empty label.
	/// </summary>
	private string FormatDay()
	{
		switch (this.CurrentUiDay)
		{
		case 1:
			return "第一天";
		case 2:
			return "第二天";
		case 3:
			return "第三天";
		case 4:
			return "第四天";
		case 5:
			return "第五天";
		case 6:
			return "第六天";
		case 7:
			return "第七天";
		}

		return string.Empty;

	}
	
	private void OnNextDay(object args)
	{
		// Stepping past 8 wraps to 1; OnPreviousDay wraps 1 back to 8.
		this.CurrentUiDay++;

		if (this.CurrentUiDay > 8)
		{
			this.CurrentUiDay = 1;
		}
		
		ApplyDayData();
	}
	
	private void OnPreviousDay(object args)
	{
		this.CurrentUiDay--;
		
		if (this.CurrentUiDay < 1)
		{
			this.CurrentUiDay = 8;
		}
		
		ApplyDayData();
	}


	/// <summary>
	/// Any value below 1 becomes 8 and any above 8 becomes 1, so SetDay(0) shows the final panel
	/// and SetDay(9) shows day 1.
	/// </summary>
	public void SetDay(int day)
	{
		this.CurrentUiDay = day;
		if (this.CurrentUiDay < 1)
		{
			this.CurrentUiDay = 8;
		}
		
		if (this.CurrentUiDay > 8)
		{
			this.CurrentUiDay = 1;
		}
		
		ApplyDayData();
	}
	
	/// <summary>
	/// Unlike ApplyData, this also fills the reward status on day 8, and it leaves the pick
	/// button's visibility as it is.
	/// </summary>
	private void ApplyDayData()
	{
		this.Day.text = this.FormatDay();

		if(this.CurrentUiDay < 8)
		{
			this.Tasks.gameObject.SetActive(true);
			this.SenventhPanel.gameObject.SetActive(false);

			ApplayItems();
		}
		else
		{
			this.Tasks.gameObject.SetActive(false);
			this.SenventhPanel.gameObject.SetActive(true);
		}

		ApplayRewards();

		UpdateRewardStatus();
	}
	
	/// <summary>
	/// Days other than 8 need the reward unpicked and the day finished; day 8 needs the final
	/// reward pickable and unpicked. Either path sends the RPC, sets the local flags immediately
	/// and refreshes the button. Only these paths reach the success tip.
	/// </summary>
	private void OnPickReward(object args)
	{
		if(this.CurrentUiDay != 8)
		{
			if(SevenDaysEvent.Instance.RewardStatus[this.CurrentUiDay - 1])
			{
				return;
			}
			
			if(!SevenDaysEvent.Instance.IsDayFinish(this.CurrentUiDay))
			{
				return;
			}
			
			TcpRpc.Call(RpcDispatch.RPC_SERVER_7DAY_TARGET_DAY_REWARD, this.CurrentUiDay);
			SevenDaysEvent.Instance.RewardStatus[this.CurrentUiDay - 1] = true;
			
			SevenDaysEvent.Instance.UpdateFinishStatus();
			
			UpdateRewardStatus();
		}
		else
		{
			if(!SevenDaysEvent.Instance.IsFinalRewardCanPick || SevenDaysEvent.Instance.IsFinalRewardPicked)
			{
				return;
			}
			
			TcpRpc.Call(RpcDispatch.RPC_SERVER_7DAY_TARGET_FINAL_REWARD, new object());
			SevenDaysEvent.Instance.IsFinalRewardCanPick = false;
			SevenDaysEvent.Instance.IsFinalRewardPicked = true;
			
			SevenDaysEvent.Instance.UpdateFinishStatus();
			
			UpdateRewardStatus();
		}

		TinyTip.ShowTips("领取成功");
	}

	void OnInstruction(object args)
	{
		this.InstructionTr.gameObject.SetActive(true);
	}

	void OnCloseInstruction(object args)
	{
		this.InstructionTr.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reuses the final reward panel as a daily-task prompt: it hides day navigation, rewards,
	/// description and the pick button, shows the daily task button and sets a 150 by 150 icon.
	/// </summary>
	public void InitDailyTask()
	{
		this.Tasks.gameObject.SetActive(false);
		this.SenventhPanel.gameObject.SetActive(true);
		this.InstructionBtn.gameObject.SetActive(false);
		this.Left.gameObject.SetActive(false);
		this.Right.gameObject.SetActive(false);
		this.Reward.gameObject.SetActive(false);
		this.Desc.gameObject.SetActive(false);
		this.DescTitle.text = "开启日常任务";
		this.RewardIcon.spriteName = "huizhang_7";
		this.RewardIcon.width = 150;
		this.RewardIcon.height = 150;
		this.DailyTaskBtn.gameObject.SetActive(true);
		this.PickBtn.gameObject.SetActive(false);
	}
}
