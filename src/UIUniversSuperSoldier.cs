/*
 * Holds one prefab path: "UI/Panels/" joined to the prefab name.
 */
using UnityEngine;

public class UIUniversSuperSoldier : MonoBehaviour 
{
    //超级兵
    public const string NAME_SP_SOLDIER_PREFAB = "UniversSuperSoldier";
    public const string PATH_SP_SOLDIER_PREFAB = "UI/Panels/" + NAME_SP_SOLDIER_PREFAB;
}
