/// <summary>
/// Groups string constants: five soldier type codes and four field keys for a soldier's id, amount
/// and x and y values.
/// </summary>
public class SoldierType
{
    public const string MARINE = "s001";

    public const string MEDIC = "s002";

    public const string FIREBAT = "s003";

    public const string BOMBBOT = "s004";

    public const string SNIPER = "s005";
}

public class SoldierConsts
{
    public const string SOLDIER_ID = "id";
    public const string SOLDIER_AMOUNT = "amount";
    public const string SOLDIER_X = "x";
    public const string SOLDIER_Y = "y";
}
