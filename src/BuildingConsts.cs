/*
 * Holds shared constants for the building feature: user-facing prompt and error text, a highlight
 * color, string keys for building data fields, and building type id strings. Nothing here runs
 * logic; other code compares against these values or formats them.
 */
using UnityEngine;

public class BuildingConsts
{
    public const string TIPS = "提示";
    public const string CONFIRM = "确定";
    public const string CANCEL = "返回";

	public const string CANCEL_UPGRADE_CONFIRM = "是否取消升级，将返还50%资源";
    /// <summary>
    /// Contains a {0} placeholder, so fill it with string.Format before showing it;
    /// HOME_LEVEL_IS_TOO_LOW and PLAYER_LEVEL_IS_TOO_LOW work the same way.
    /// </summary>
    public const string FINISH_IMMEDIATELY_CONFIRM = "是否花费{0}军费立即完成建造";

    public const string HOME_LEVEL_IS_TOO_LOW = "需要主基地 {0} 级!";
	public const string PLAYER_LEVEL_IS_TOO_LOW = "需要指挥官 {0} 级!";
	
    public const string MINERAL_FULL = "晶体仓库已满!";
    public const string GAS_FULL = "天然气仓库已满!";
    public const string DARK_MATTER_FULL = "暗物质仓库已满!";
	
	public const string NO_RESOURCE = "资源生产中...";

	public const string ONLY_ONE_BUILDING_CAN_BE_UPGRADED = "同时只能建造一个建筑";
	
	/// <summary>
	/// The [RRGGBB]...[-] runs are NGUI-style inline color markup for the label that renders the
	/// text; keep each opening tag paired with its closing [-] when editing.
	/// </summary>
	public const string MINERAL_EXCEED_LIMIT_CREATE = "[00FF00]晶体仓库[-]上限不足。请[FFFF00]建造[-][00FF00]晶体仓库[-]。";
	public const string MINERAL_EXCEED_LIMIT_UPGRADE = "[00FF00]晶体仓库[-]上限不足。请[FFFF00]升级[-][00FF00]晶体仓库[-]。";
	public const string GAS_EXCEED_LIMIT_CREATE = "[00FF00]气体储藏库[-]上限不足。请[FFFF00]建造[-][00FF00]气体储藏库[-]。";
	public const string GAS_EXCEED_LIMIT_UPGRADE = "[00FF00]气体储藏库[-]上限不足。请[FFFF00]升级[-][00FF00]气体储藏库[-]。";
	
	public struct BuildingColor
	{
		/// <summary>
		/// RGBA cyan at 80% opacity. It is static readonly rather than const because Color is a
		/// struct, not a compile-time constant.
		/// </summary>
		public static readonly Color NORMAL = new Color(0.0f, 1.0f, 1.0f, 0.8f);
	}
	
	/// <summary>
	/// String keys for building data fields; any code that reads building data by key must use
	/// these exact spellings.
	/// </summary>
	public const string BUILDING_ID = "id";
	public const string BUILDING_TYPE = "bldtype";
	public const string BUILDING_COOR = "bldcoor";
	public const string BUILDING_LEVEL = "bldlvl";
	public const string BUILDING_CREATE_TIME = "bld_cr_tm";
	public const string BUILDING_IS_UPGRADING = "is_upgrading";
	public const string BUILDING_UPGRADE_START_TIME = "bld_upgd_start_tm";
	public const string BUILDING_UPGRADE_REQUIRE_TIME = "bld_upgd_need_tm";
	public const string BUILDING_LAST_COLLECT_TIME = "bld_last_collect_tm";
	public const string BUILDING_BOOST_START_TIME = "bld_boost_start_tm";
	public const string BUILDING_BOOST_TOTAL_TIME = "bld_boost_total_tm";
	public const string BUILDING_RESOURCES = "bld_rc_map";
	public const string BUILDING_RESEARCH = "bld_tech_research_info";
	public const string BUILDING_RESEARCH_TARGET = "research_target";
	public const string BUILDING_RESEARCH_START_TIME = "research_start_tm";
	public const string BUILDING_RESEARCH_DURATION = "research_need_tm";
	
	/// <summary>
	/// Computed at run time from the string's hash code, which is why it is a static int rather
	/// than a const. String hashes are not guaranteed stable across runtimes, so treat it as an
	/// in-process id only.
	/// </summary>
	public static int REFLESE_BUIDING = "reflese_building".GetHashCode();
	
	/// <summary>
	/// Building type id strings; the constant names are readable aliases for the ids.
	/// </summary>
	public const string HOME = "b1001";
	public const string MINERAL_FACTORY = "b1022";
	public const string ASSIMILATOR = "b1002";
	
	public const string DARK_FACTORY = "b1023";
	public const string SUPPLY_DEPOT = "b1003";
	public const string MINERAL_WAREHOUSE = "b1004";
	public const string GAS_WAREHOUSE = "b1005";
	public const string DARK_MATTER_WAREHOUSE = "b1006";
	public const string BARRACKS = "b1007";
	public const string WAR_FACTORY = "b1013";
	public const string AIR_FORCE_BASE = "b1012";
	public const string BUNKER = "b1009";
	public const string LASER = "b1016";
	public const string ANTIAIRCRAFT_MISSILE = "b1017";
	public const string PLSMA = "b1018";
	public const string LON_CANNON = "b1019";
	public const string MISSILE = "b1021";
	public const string ARMORY = "b1010";
	public const string SATELLITE = "b1011";
	public const string FUSION_RESEARCHER = "b1014";
	public const string ALLIANCE = "b1020";
	public const string DEFENSE_EQUIP = "b1008";
	
	public const string WAREHOUSE_BAG = "b3005";
	
	public const string SOLDIER_RALLY_POINT = "b3004";
	public const string CHARIOT_RALLY_POINT = "b3005";
	public const string AIRPLANE_RALLY_POINT = "b3006";


}
