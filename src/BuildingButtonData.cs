/*
 * Gives each building-menu button id a display label (Text) and a sprite name (Icon), built on the
 * first GetData call and then cached.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// BuildingButton 表: 建筑菜单按钮的文字与图标
/// </summary>
public class BuildingButtonData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // Several ids share a label and icon but remain separate rows, so callers tell buttons
            // apart by id, not by label. btn21 and btn22 repeat btn05's 训练 label and btn_train
            // icon, btn30 repeats btn02's 信息 label and btn_info icon, and btn29 and btn34 to btn40
            // all use 加速 with btn_speedup. The ids are not contiguous, since btn18 is followed by
            // btn21, so buttons must be looked up by id rather than by counting rows.
            data = Table(new[] { "id", "Text", "Icon" },
                R("btn01", "升级", "btn_upgrade"),
                R("btn02", "信息", "btn_info"),
                R("btn03", "取消", "btn_cancel"),
                R("btn04", "立即完成", "btn_finish"),
                R("btn05", "训练", "btn_train"),
                R("btn06", "收集", "btn_collect"),
                R("btn07", "解锁", "btn_unlock"),
                R("btn08", "研究", "btn_research"),
                R("btn09", "创建联盟", "btn_league_create"),
                R("btn10", "联盟列表", "btn_league_list"),
                R("btn11", "联盟", "btn_league"),
                R("btn12", "求援", "btn_help"),
                R("btn13", "普通恢复", "btn_recover"),
                R("btn14", "快速恢复", "btn_recover_fast"),
                R("btn15", "驻守", "btn_station"),
                R("btn16", "解散", "btn_dismiss"),
                R("btn17", "停止研究", "btn_stop"),
                R("btn18", "防守布置", "btn_rally"),
                R("btn21", "训练", "btn_train"),
                R("btn22", "训练", "btn_train"),
                R("btn23", "演习", "btn_exercise"),
                R("btn24", "搜索对手", "btn_pvp"),
                R("btn25", "聊天", "btn_chat"),
                R("btn26", "生产", "btn_produce"),
                R("btn27", "移动", "btn_move"),
                R("btn28", "联盟活动", "btn_alliance_event"),
                R("btn29", "加速", "btn_speedup"),
                R("btn30", "信息", "btn_info"),
                R("btn31", "科技", "btn_science"),
                R("btn32", "背包", "btn_bag"),
                R("btn33", "仓库", "btn_warehouse"),
                R("btn34", "加速", "btn_speedup"),
                R("btn35", "加速", "btn_speedup"),
                R("btn36", "加速", "btn_speedup"),
                R("btn37", "加速", "btn_speedup"),
                R("btn38", "加速", "btn_speedup"),
                R("btn39", "加速", "btn_speedup"),
                R("btn40", "加速", "btn_speedup"));
        }
        return data;
    }
}
