/*
 * Builds sixty PvE stage rows on the first GetData call, hands them with the column names to
 * ConfigMgr.Table, and returns that cached table afterwards.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// FubenMap 表: PvE 关卡, 六章每章十关; rewardId 与 login 为 JSON 文本. 关卡 n 的奖励: 章末关为该章星球的第一个科技, 其余为 200n 个 1001;
/// 角色等级限制 (n+1)/2 (至多 20); 第 1 关带引导与剧情
/// </summary>
public class FubenMapData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            List<object[]> rows = new List<object[]>();
            for (int id = 1; id <= 60; id++)
            {
                // Id 23 gives chapter 3 and index 2; id 30 gives chapter 3 and index 9, the
                // chapter's last slot.
                int chapter = (id - 1) / 10 + 1, index = (id - 1) % 10;
                // Double braces escape JSON braces here, so id 30 yields {"pve03_01_01":1}.
                string reward = index == 9 ? string.Format("{{\"pve{0:D2}_01_01\":1}}", chapter) : "{\"1001\":" + 200 * id + "}";
                // Id 23 gets sprite city03, a button at (-175, -40) and level limit 12.
                rows.Add(R(id.ToString(), "关卡" + id, chapter, 0, id == 1 ? 1 : 0, id == 1 ? R("201") : R(), id == 1 ? R("202") : R(), reward,
                    "city0" + (index % 5 + 1), -315 + 70 * index, index % 2 == 0 ? -40 : -100, System.Math.Min((id + 1) / 2, 20), "1",
                    "[{\"x\":40,\"z\":40,\"w\":70,\"h\":8,\"type\":2},{\"x\":40,\"z\":48,\"w\":8,\"h\":62,\"type\":2}]"));
            }
            data = Table(new[] { "id", "name", "chapter", "sceneType", "whetherLead", "preDramaList", "surDramaList", "rewardId", "city_sprite", "btn_pos_x", "btn_pos_y", "player_lv_limit", "unlockTask", "login" },
                rows.ToArray());
        }
        return data;
    }
}
