/// <summary>
/// String keys naming the fight type, FUBEN and battle ids, the buildings and each side's soldiers.
/// </summary>
public class FightConsts
{
    public const string FIGHT_TYPE = "fight_type";

    public const string FUBEN_ID = "fuben_id";
    public const string BATTLE_ID = "battle_id";
    public const string BUILDINGS = "buildings";

    public const string ATTACKER_SOLDIERS = "attacker_soldier"; // 攻方士兵
    public const string DEFENDER_SOLDIERS = "defender_soldier";// 守方士兵
}
