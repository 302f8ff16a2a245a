/*
 * Step machine for the first-fight tutorial. The static step is shared state that the Disable
 * properties expose, so other code can lock buttons not yet taught. StartGuide runs only for fuben
 * GUIDE_FUBEN_ID on its first fight. Gameplay hooks call Advance, which moves only from the
 * expected step, so events out of order are ignored. GoTo creates the panel lazily and sets its
 * text, and StopGuide resets the step and destroys the panel.
 */
using UnityEngine;

/// <summary>
/// 第一个副本首次战斗的操作引导: 投放士兵 -> 选中士兵 -> 指定攻击目标 -> 自动战斗。
/// 引导进行中，尚未教到的操作按钮被禁用；点退出按钮只跳过引导。
/// </summary>
public class FightGuide
{
	private enum Step
	{
		None,
		Deploy,
		SelectSoldier,
		Target,
		AutoAi,
	}

	private const string PANEL_PATH = "UI/Panels/Fight/FightGuidePanel";
	private const string PARENT_PATH = "/ALL_UI/TopUIRoot";
	private const int GUIDE_FUBEN_ID = 0;

	/// <summary>
	/// Stays -1 until SetFubenId runs, so StartGuide does nothing unless SetFubenId was called
	/// first.
	/// </summary>
	private static int fubenId = -1;
	private static Step step = Step.None;
	private static FightGuidePanel panel = null;

	/// <summary>
	/// The auto button is usable outside the guide and at the AutoAi step, which teaches it.
	/// </summary>
	public static bool DisableAutoAiBtn { get { return step != Step.None && step != Step.AutoAi; } }
	public static bool DisableSupportSoldier { get { return step != Step.None; } }
	public static bool DisableDeselectBtnSoldier { get { return step != Step.None; } }
	public static bool DisableDoubleSelectSoldier { get { return step != Step.None; } }
	/// <summary>
	/// Single select is locked only while the guide waits for a deploy.
	/// </summary>
	public static bool DisableSigngleSelectSoldier { get { return step == Step.Deploy; } }

	public static void SetFubenId(int id)
	{
		fubenId = id;
	}

	public static void StartGuide()
	{
		if (fubenId != GUIDE_FUBEN_ID || !FightChooseCtrl.FirstFight(fubenId))
		{
			return;
		}
		GoTo(Step.Deploy);
	}

	public static void StopGuide()
	{
		step = Step.None;
		if (panel != null)
		{
			Object.Destroy(panel.gameObject);
			panel = null;
		}
	}

	private static void GoTo(Step next)
	{
		step = next;
		string text;
		switch (next)
		{
			case Step.Deploy:
				text = "点击下方的兵种，再点击红线外的空地投放士兵";
				break;
			case Step.SelectSoldier:
				text = "点击选中你的士兵";
				break;
			case Step.Target:
				text = "点击敌方建筑，命令士兵发起攻击";
				break;
			case Step.AutoAi:
				text = "点击自动战斗，士兵会自己寻找目标";
				break;
			default:
				// Going to None or any other value ends the guide.
				StopGuide();
				return;
		}
		if (panel == null)
		{
			Transform tr = UIManager.InstantiateToAnyParent(PANEL_PATH, PARENT_PATH, "FightGuidePanel");
			if (tr == null)
			{
				// Step is already set here, so the Disable properties still apply even though no
				// panel appeared.
				return;
			}
			panel = tr.GetComponent<FightGuidePanel>();
			if (panel == null)
			{
				// Adds the component when the prefab lacks it.
				panel = tr.gameObject.AddComponent<FightGuidePanel>();
			}
			panel.Init();
		}
		panel.Hide(true);
		panel.HideBg(false);
		panel.SetText(text);
	}

	private static void Advance(Step from, Step to)
	{
		if (step == from)
		{
			GoTo(to);
		}
	}

	public static void OnSoldierDeployed(Soldier soldier)
	{
		Advance(Step.Deploy, Step.SelectSoldier);
	}

	public static void OnNoSoldierForDeploy(Soldier soldier)
	{
		// With nothing to deploy, the guide skips selecting and targeting and goes straight to
		// AutoAi.
		Advance(Step.Deploy, Step.AutoAi);
	}

	public static void OnSelectSoldier()
	{
		Advance(Step.SelectSoldier, Step.Target);
	}

	public static void OnSelectAllSoldier()
	{
		Advance(Step.SelectSoldier, Step.Target);
	}

	public static void OnTargeted()
	{
		Advance(Step.Target, Step.AutoAi);
	}

	public static void OnAutoAiClicked()
	{
		// Clicks outside the AutoAi step are ignored.
		if (step == Step.AutoAi)
		{
			StopGuide();
		}
	}

	public static void OnClickAreaClicked()
	{
		// A click on the area counts as targeting.
		OnTargeted();
	}

	public static void OnFightGuideBgClicked()
	{
		if (panel != null)
		{
			panel.Hide(false);
		}
	}

	public static void OnSupportSoldierClick()
	{
	}

	public static void OnUnderAttack(Soldier soldier)
	{
	}

	public static void OnEnemyDead(Soldier soldier)
	{
	}

	/// <summary>
	/// 引导中点退出只结束引导，返回true表示退出按钮已被处理
	/// </summary>
	public static bool OnSkipGuide()
	{
		if (step == Step.None)
		{
			// Returns false outside the guide, so the caller runs its normal exit.
			return false;
		}
		StopGuide();
		return true;
	}
}
