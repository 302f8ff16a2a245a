/*
 * Holds the alliance enums, string key constants and lookup tables, with display text keyed by
 * enum value; it has no behaviour of its own.
 */
using System.Collections.Generic;

public class AllianceConsts
{
	/// <summary>
	/// Byte values 0, 16, 32 and 64 rather than 0 to 3; each one has a display name in
	/// AllianceTitleMap.
	/// </summary>
	public enum AllianceTitle : byte
	{
		Member = 0,
		Advisor = 16,
		VicePresident = 32,
		President = 64
	}

	public enum MainPanel : byte
	{
		Info,
		Member,
		Request,
		Event,
		Dismiss
	}

	public enum CreationAndListPanel : byte
	{
		Creation,
		List
	}

	/// <summary>
	/// Join setting, in the order of LimitationList.
	/// </summary>
	public enum AllianceLimitation
	{
		FREE,
		NEED_APPROVAL,
		REJECT_ALL
	}

	/// <summary>
	/// NotEnough, CanPick and Picked each have a label in AlliancePackageLabelMap.
	/// </summary>
	public enum AlliancePackageStatus : byte
	{
		NotEnough,
		CanPick,
		Picked
	}

	public const int RandomNAlliance = 20;

	public const string JungongLimit = "need_jungong";

	public const string Announcement = "title";

	public const string Level = "level";

	public const string Exp = "quarks";

	public const string BattleExp = "battle";

	public const string DonateExp = "donate";

	public const string NextExp = "next_level_quarks";

	public const string Members = "members";

	public const string AcceptJoin = "accept_join";

	public const string Icon = "icon";

	public const string CheckinReward = "sign_reward";

	public const string Id = "id";

	public const string NeedApprove = "need_approve";

	public const string Name = "name";

	public const string MaxMembers = "max_amount";

	public const string MemberAmount = "member_amount";

	public const string Rank = "alliance_top";

	public const string QQ = "number";

	/// <summary>
	/// Three entries, one for each AllianceLimitation value.
	/// </summary>
	public static List<string> LimitationList = new List<string>
	{
		"任何人可加入",
		"申请加入",
		"不可加入"
	};

	public static Dictionary<AllianceConsts.AllianceTitle, string> AllianceTitleMap = new Dictionary<AllianceConsts.AllianceTitle, string>
	{
		{
			AllianceConsts.AllianceTitle.President,
			"会长"
		},
		{
			AllianceConsts.AllianceTitle.VicePresident,
			"副会长"
		},
		{
			AllianceConsts.AllianceTitle.Advisor,
			"参谋官"
		},
		{
			AllianceConsts.AllianceTitle.Member,
			"联盟成员"
		}
	};

	/// <summary>
	/// Two of the labels carry NGUI colour tags; the CanPick label is plain text.
	/// </summary>
	public static Dictionary<AllianceConsts.AlliancePackageStatus, string> AlliancePackageLabelMap = new Dictionary<AllianceConsts.AlliancePackageStatus, string>
	{
		{
			AllianceConsts.AlliancePackageStatus.NotEnough,
			"[FF0000]不可领[-]"
		},
		{
			AllianceConsts.AlliancePackageStatus.CanPick,
			"领取"
		},
		{
			AllianceConsts.AlliancePackageStatus.Picked,
			"[FFFFFF]已领[-]"
		}
	};

	/// <summary>
	/// Four entries, the same count as PackageRewards.
	/// </summary>
	public static List<int> PackageRequirements = new List<int>
	{
		5,
		15,
		35,
		50
	};

	public static List<int> PackageRewards = new List<int>
	{
		1,
		5,
		10,
		15
	};
}
