/*
 * Maps each audio id to an .ogg file path, grouped by folder: bg for background music, ui for
 * interface sounds, fight for battle sounds and voice for spoken lines. The table is built on the
 * first GetData call and then cached in data.
 */
using System.Collections.Generic;
using static ConfigMgr;

/// <summary>
/// Audio 表: 音频 id 对应的文件(相对 Audio/)
/// </summary>
public class AudioData
{
    static Dictionary<object, object> data;

    public static Dictionary<object, object> GetData()
    {
        if (data == null)
        {
            // Lookups go by id, so the row order, which is not numeric, does not matter. The
            // folder comes from each path, not from where the row sits. The ids m201, m204 and
            // m205 (gun, hit and die) are the ShotAudio, HitAudio and DieAudio values in every
            // ArmyNature row.
            data = Table(new[] { "id", "path" },
                R("m143", "bg/info_city.ogg"),
                R("m144", "bg/login.ogg"),
                R("m145", "bg/fight.ogg"),
                R("m185", "bg/rally.ogg"),
                R("m305", "bg/other_city.ogg"),
                R("m148", "ui/select_building.ogg"),
                R("m149", "ui/m149.ogg"),
                R("m150", "ui/m150.ogg"),
                R("m164", "ui/m164.ogg"),
                R("m306", "ui/m306.ogg"),
                R("m151", "ui/m151.ogg"),
                R("m152", "ui/m152.ogg"),
                R("m153", "ui/m153.ogg"),
                R("m154", "ui/m154.ogg"),
                R("m155", "ui/m155.ogg"),
                R("m157", "ui/m157.ogg"),
                R("m158", "ui/m158.ogg"),
                R("m159", "ui/m159.ogg"),
                R("m160", "ui/m160.ogg"),
                R("m161", "ui/m161.ogg"),
                R("m165", "ui/m165.ogg"),
                R("m166", "ui/m166.ogg"),
                R("m167", "ui/m167.ogg"),
                R("m168", "ui/m168.ogg"),
                R("m186", "ui/m186.ogg"),
                R("m188", "ui/m188.ogg"),
                R("m189", "ui/m189.ogg"),
                R("m201", "fight/gun.ogg"),
                R("m202", "fight/laser.ogg"),
                R("m203", "fight/missile.ogg"),
                R("m204", "fight/hit.ogg"),
                R("m205", "fight/die.ogg"),
                R("m206", "fight/destroy.ogg"),
                R("m207", "voice/order1.ogg"),
                R("m208", "voice/order2.ogg"),
                R("m209", "voice/train_done.ogg"),
                R("m091", "fight/building_destroy.ogg"),
                R("m141", "fight/deploy.ogg"),
                R("m146", "ui/arena_win.ogg"),
                R("m147", "ui/arena_lose.ogg"),
                R("m163", "ui/score.ogg"),
                R("m200", "ui/type.ogg"),
                R("m303", "fight/defense_start.ogg"),
                R("m304", "fight/undeploy.ogg"));
        }
        return data;
    }
}
