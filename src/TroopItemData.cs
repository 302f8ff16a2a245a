/*
 * Holds the data for one troop overview slot, built either as a soldier entry or as a building
 * entry.
 */
using UnityEngine;

public class TroopItemData {

    public enum TroopType
    {
        SOLDIER,
        BUILDING,
    }
    public TroopType troopType;

    public string sType;
    public int sMount;
    public int sLevel;
    public string icon;

    public BuildingBase bBase;

    public TroopItemData(string sT, int sM, int sL)
    {
        troopType = TroopType.SOLDIER;
        sType = sT;
        sMount = sM;
        sLevel = sL;
        // The icon uses the level-1 id, whatever sL is.
        icon = ArmyNatureInfo.GetIcon(UtilString.GetIdFromTypeLevel(sType, 1));
    }

    public TroopItemData(BuildingBase bB)
    {
        troopType = TroopType.BUILDING;
        bBase = bB;
    }

}
