/*
 * Runs mission tutorials that walk the player through a task one highlighted UI element or
 * building at a time. StartGuide and StartDailyGuide read a mission's type from the regular or the
 * daily mission tables and start the matching subclass. The running guide is stored in the static
 * Instance, which Init sets and Stop clears. Input code reports clicks and building events through
 * the virtual hooks. The static gates ShouldClickResponse and ShouldDragResponse block input while
 * ForceGuide is on and the top b1001 building is at level 1 or below, except in fights.
 */
using UnityEngine;
using Sword;

public class BaseMissionGuide
{
	/// <summary>
	/// Mission kinds as returned by GetMissionType of MissionInfo or ChallengeTaskInfo. Each entry
	/// point routes only some of them to a guide class.
	/// </summary>
	public enum MissionType : byte
	{
		Invalid = 0,
		FinishNBuilding = 1,
		UpgradeBuilding = 2,
		OpenUi = 3,
		FinishNFuben = 4,
		CollectGas = 5,
		Train = 6,
		ChangeName = 7,
		CollectMineral = 8,
		Clear = 9,
		JoinLeague = 10,
		PvpNTimes = 11,
		ParticipateArenaN = 12,
		RobResources = 13,
		TrainSoldier = 14,
		TrainTruck = 15,
		TrainAirforce = 16,
		Research = 17,
	}
	
	/// <summary>
	/// Restricts input only together with IsHomeLevelLessThanTwo. IsForceGuide combines the two
	/// checks.
	/// </summary>
	public static bool ForceGuide;

	/// <summary>
	/// Holds the running guide. A later Start replaces it, and any Stop sets it back to null.
	/// </summary>
	public static BaseMissionGuide Instance { get; protected set; }

	/// <summary>
	/// The one transform the running guide expects next. While it is null, IsUiClickValid rejects
	/// every click and ShouldClickResponse blocks every click.
	/// </summary>
	public Transform WaitingTransformToBeClicked
	{
		get
		{
			return waitingTransformToBeClicked;
		}
		
		set
		{
            UnityEngine.Debug.LogError("set waiting");
			waitingTransformToBeClicked = value;
		}
	}

	/// <summary>
	/// When set and no guide is running, ShouldClickResponse allows it as the second clickable
	/// button besides Btn7.
	/// </summary>
	public static Transform GuideMeBtn;
	protected MissionType Type;
	protected BaseMissionGuide Parent;

	protected string MissionId = string.Empty;
	
	protected int StartStep = -1;
	
	protected bool IsDaily;
	
	private Transform waitingTransformToBeClicked;
	
	/// <summary>
	/// Instantiated once, on the first ShowNewbieGuideFrame that passes the level check, then only
	/// shown or hidden.
	/// </summary>
	private static Transform newbieFrame = null;

	public BaseMissionGuide(string missionId, BaseMissionGuide parent, bool isDaily, int startStep)
	{
		MissionId = missionId;
		Parent = parent;
		IsDaily = isDaily;
		// The same isDaily flag also makes subclasses read their UI list and building type from
		// the daily table.
		Type = !isDaily ? MissionInfo.GetMissionType(missionId) : ChallengeTaskInfo.GetMissionType(missionId);
		StartStep = startStep;
	}
	
	/// <summary>
	/// Parent is always null here, so the guide's Finish just stops and does not chain to another
	/// guide.
	/// </summary>
	public static void StartGuide(string missionId, int startStep = -1)
	{
        UnityEngine.Debug.LogError(missionId);
		MissionType type = MissionInfo.GetMissionType(missionId);
		
		MainInfo.HideMainCtrl();

		HideNewbieGuideFrame();

		// Types without a case start no guide, yet the main control and the newbie frame have
		// already been hidden.
		switch (type)
		{
			case MissionType.FinishNBuilding:
			{
				new FinishNBuildingGuide(missionId, null, false, startStep).Start();
				break;
			}
			case MissionType.UpgradeBuilding:
			{
				new UpgradeBuildingGuide(missionId, null, false, startStep).Start();
				break;
			}
			case MissionType.OpenUi:
			case MissionType.ChangeName:
			case MissionType.JoinLeague:
			{
				new BuildUiGuide(missionId, null, false, startStep).Start();
				break;
			}
			case MissionType.FinishNFuben:
			{
				new FightFubenGuide(missionId, null, false, startStep).Start();
				break;
			}
			case MissionType.CollectGas:
			case MissionType.CollectMineral:
			{
				new CollectGuide(missionId, null, false, startStep).Start();
				break;
			}
			case MissionType.Train:
			{
				new TrainNSoldierGuide(missionId, null, false, startStep).Start();
				break;
			}
			case MissionType.Research:
			{
				new ResearchMissionGuide(missionId, null, false, startStep).Start();
				break;
			}
		}
	}
	
	/// <summary>
	/// Compared with StartGuide, this also routes PvP, arena, rob and the three Train* types to
	/// BuildUiGuide and has no Research case.
	/// </summary>
	public static void StartDailyGuide(string missionId, int startStep = -1)
	{
		MissionType type = ChallengeTaskInfo.GetMissionType(missionId);
		
		MainInfo.HideMainCtrl();

		HideNewbieGuideFrame();

		switch (type)
		{
			case MissionType.FinishNBuilding:
			{
				new FinishNBuildingGuide(missionId, null, true, startStep).Start();
				break;
			}
			case MissionType.UpgradeBuilding:
			{
				new UpgradeBuildingGuide(missionId, null, true, startStep).Start();
				break;
			}
			case MissionType.OpenUi:
			case MissionType.ChangeName:
			case MissionType.JoinLeague:
			case MissionType.PvpNTimes:
			case MissionType.ParticipateArenaN:
			case MissionType.RobResources:
			case MissionType.TrainSoldier:
			case MissionType.TrainTruck:
			case MissionType.TrainAirforce:
			{
				new BuildUiGuide(missionId, null, true, startStep).Start();
				break;
			}
			case MissionType.FinishNFuben:
			{
				new FightFubenGuide(missionId, null, true, startStep).Start();
				break;
			}
			case MissionType.CollectGas:
			case MissionType.CollectMineral:
			{
				new CollectGuide(missionId, null, true, startStep).Start();
				break;
			}
			case MissionType.Train:
			{
				new TrainNSoldierGuide(missionId, null, true, startStep).Start();
				break;
			}
		}
	}

	/// <summary>
	/// Subclasses call this first so Instance points at them before their own setup calls Execute.
	/// </summary>
	protected virtual void Init()
	{
		Instance = this;
	}

	public virtual void Start()
	{
		// The frame is hidden for the guide's lifetime, and Stop shows it again.
		HideNewbieGuideFrame();
		Init();
	}

	public virtual void Execute()
	{
		
	}

	/// <summary>
	/// Stop clears Instance before Parent.Start, and Parent.Start then sets Instance back to the
	/// parent.
	/// </summary>
	public virtual void Finish()
	{
		Stop();

		if (Parent != null)
		{
			Parent.Start();
		}
	}

	/// <summary>
	/// Also runs on every invalid-target click and lookup failure, not only at Finish.
	/// </summary>
	public virtual void Stop()
	{
		UtilLog.LogWarning("Guide Stop");

		Instance = null;
		GuideUtil.Clear();
		
		if (IsHomeLevelLessThanTwo())
		{
			ShowNewbieGuideFrame();
		}
		
		// Only a root guide does this when a building is still selected: it closes the building
		// menu and reselects through BuildingManager.
		if (Parent == null && CityBuildingCtrl.Instance != null && CityBuildingCtrl.Instance.SelectedBuilding != null)
		{
			ViewMgr.Instance.Close(ViewMgr.Old.BuildingMenu);
			BuildingManager.Instance.DoSelectCurrentBuilding();
		}
	}

	/// <summary>
	/// The default advance: every accepted click calls Execute, which subclasses override.
	/// </summary>
	public virtual void OnUiButtonClicked(Transform transform)
	{
        if (!IsUiClickValid(transform))
        {
			return;
        }

        Execute();
	}

    /// <summary>
    /// 如果指引与响应不符合，就应该清除指引，并且返回false。说明此次点击无效。
    /// </summary>
    protected bool IsUiClickValid(Transform transform)
    {
		// The exempt clicks are checked first and return false without calling Stop, so
		// quit-dialog buttons and the VIP, rank and home confirm tips never end the guide.
		if (Main.IsQuitDialogOpening && transform != null && transform == AlertDialog.CancelButton)
		{
			return false;
		}
		
		if (Main.IsQuitDialogOpening && transform != null && transform == AlertDialog.ConfirmButton)
		{
			return false;
		}

		if (ExtraTip.VipConfirm != null && transform == ExtraTip.VipConfirm)
		{
			return false;
		}

		if (ExtraTip.RankConfirm != null && transform == ExtraTip.RankConfirm)
		{
			return false;
		}

		if (ExtraTip.HomeConfirm != null && transform == ExtraTip.HomeConfirm)
		{
			return false;
		}

        // Uses Unity's object truth test, so a destroyed target counts the same as null.
        if (!WaitingTransformToBeClicked)
        {
        	return false;
        }

        // The dialog confirm button is accepted only when it is the actual target, but a click on
        // it never stops the guide.
        if (transform == AlertDialog.ConfirmButton && WaitingTransformToBeClicked != AlertDialog.ConfirmButton)
        {
        	return false;
        }

        // Any other non-target click ends the guide, so a stray tap cancels it.
        if (transform != WaitingTransformToBeClicked && transform != AlertDialog.ConfirmButton)
        {
			Stop();
			return false;
        }
        
        return true;
    }

    public virtual void OnBuildingSelected(Transform transform)
    {
    }

    public virtual void OnNewBuildingCreated(string buildType)
    {
    }

    public virtual void OnBuildingBeginUpgrade(Transform transform)
    {
    }

    public virtual void OnBuildingDoneUpgrade(Transform transform)
    {
    }
    
    public virtual void OnNewSoldierAddToQueue(SoldierInfo item)
    {
    }

    public virtual void OnNewSoldierTrained()
    {
    }

    public virtual void OnNewSoldierDeleteFromQueue(SoldierInfo item)
    {
    }

    public virtual void OnBeginResearch(ArmyResearchItem item)
    {
    }

    public virtual void OnLessPopulation(string item)
    {
    }

   	/// <summary>
   	/// 是否响应点击.
   	/// </summary>
	public static bool ShouldClickResponse(Transform trans)
	{
		// 如果不是强制指引，那么返回true.
		if (!ForceGuide)
		{
			return true;
		}

		if (Main.IsQuitDialogOpening && trans != null && trans == AlertDialog.CancelButton)
		{
			return true;
		}
		
		//高级任务时，会一直返回true. 包括进入主界面动画加载完后开始的第一个非强制任务，
		//还有战地时在战地开启强制高级任务，还有战地站的和战地跑动过程中的强制高级任务
		if (!IsHomeLevelLessThanTwo())
		{
			return true;
		}

		if (FightCtrl.instance != null)
		{
			return true;
		}

		if (trans != null && trans == UIManager.GetUITransformForAnyRoot("/ALL_UI/NoticeUIRoot/Camera/Stretch/StretchPanel/NoticePanel/CloseBtn"))
		{
			return true;
		}

		// With no guide running, only the alert confirm button and the mission entry points can be
		// clicked.
		if (Instance == null)
		{
			if (trans != null && trans == AlertDialog.ConfirmButton)
			{
				return true;
			}
			
			// Without GuideMeBtn: if Btn7 is hidden, every click passes; otherwise only Btn7
			// passes.
			if (GuideMeBtn == null)
			{
				if (!(UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn7")).gameObject.activeInHierarchy)
				{
					return true;
				}
				
				if (trans != UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn7"))
				{
					return false;
				}
			}
			else
			{
				if (trans != UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn7") && trans != GuideMeBtn)
				{
					return false;
				}
			}
			
			return true;
		}

		// Dialog的确定按钮，一直是响应的。
		if (Instance.WaitingTransformToBeClicked != null && trans != null && trans == AlertDialog.ConfirmButton)
		{
			return true;
		}

		// A guide that is waiting on nothing, for example between steps, blocks all clicks.
		if (Instance.WaitingTransformToBeClicked == null)
		{
			return false;
		}

		if (trans == Instance.WaitingTransformToBeClicked)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Drags are blocked only under the same force-guide, level-1 and no-fight conditions as
	/// clicks.
	/// </summary>
	public static bool ShouldDragResponse()
	{
		if (!ForceGuide)
		{
			return true;
		}

		if (!IsHomeLevelLessThanTwo())
		{
			return true;
		}

		if (FightCtrl.instance != null)
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Returns false when the city controller or the b1001 building is missing, so guide
	/// restrictions stay off outside the city. Levels 0 and 1 return true.
	/// </summary>
	public static bool IsHomeLevelLessThanTwo()
	{
		if (CityBuildingCtrl.Instance == null)
		{
			return false;
		}

		if (CityBuildingCtrl.Instance.GetTopLevelBuildingByType("b1001") == null)
		{
			return false;
		}

		if (CityBuildingCtrl.Instance.GetTopLevelBuildingByType("b1001").Level > 1)
		{
			return false;
		}

		return true;
	}

	public static bool IsForceGuide()
	{
		if (!ForceGuide)
		{
			return false;
		}

		if (!IsHomeLevelLessThanTwo())
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// 主基地2级前，任务按钮(Btn7)上显示新手指引框，框只建一次。
	/// </summary>
	public static void ShowNewbieGuideFrame()
	{
		// Does nothing at b1001 level 2 or above, even if the frame already exists.
		if (!IsHomeLevelLessThanTwo())
		{
			return;
		}

		if (newbieFrame == null)
		{
			newbieFrame = UIManager.InstantiateToParent("UI/Common/NewbieGuideFrame", UIMainInfo.PATH_MISSION_HINT, "NewbieGuideFrame");
		}

		if (newbieFrame != null)
		{
			newbieFrame.gameObject.SetActive(true);
		}
	}

	public static void HideNewbieGuideFrame()
	{
		if (newbieFrame != null)
		{
			newbieFrame.gameObject.SetActive(false);
		}
		
		// Also hides the task panel's own guide frame, so neither frame shows while a guide runs.
		if (TaskPanel.Instance && TaskPanel.Instance.guideFrame != null)
		{
			TaskPanel.Instance.guideFrame.gameObject.SetActive(false);
		}
	}

	public virtual void OnDoneResearch(ArmyResearchItem armyResearchItem)
	{
	}
}
