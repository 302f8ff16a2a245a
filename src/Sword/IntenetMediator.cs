/*
 * Declares prop and task-reward kinds; PropsType values are set by hand and skip 1, 2 and 12, so
 * only the listed numbers map to names.
 */
namespace Sword
{

    public enum PropsType
    {
        None = 0,
        VIPTime = 3,
        VIPScore = 4,
        BuildingQueue = 5,
        BuildingSpeed = 6,
        ResearchSpeed = 7,
        TrainSpeed = 8,
        TechSpeed = 9,
        ProtectTime = 10,
        LootRes = 11,
        ResStone = 13,
        ResGas = 14,
        ResDark = 15
    }

    public enum TaskRewardType
    {
        Mineral,
        Gas,
        DarkMatter,
        Gold
    }
}
