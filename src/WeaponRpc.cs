/*
 * Wire layer for the weapon feature. Each C2S method packs its arguments in order into a
 * List<object> and sends it with TcpRpc.Call under its own RpcDispatch code. Each S2C method takes
 * a reply as List<object> and passes it to a WeaponSystem handler. Most replies carry one
 * dictionary as their first element and only that dictionary is forwarded; the money, buy and
 * clear-cooldown replies forward the whole list.
 */
using System.Collections.Generic;

using WeaponDataStructure;

public class WeaponRpc
{
    public static void C2SRequestWeaponData()
    {
        // Sends no parameter list.
        TcpRpc.Call(RpcDispatch.RPC_SERVER_WEAPON_GET_DATA, null);
    }

    /// <summary>
    /// type is 0 when the caller omits it.
    /// </summary>
    public static void C2SRequestShopData(int type = 0)
    {
        List<object> paramList = new List<object>()
        {
            type,
        };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_WEAPON_SHOP_GET_DATA, paramList);
    }

    public static void C2SRequestBuyWeapon(string serverID)
    {
        List<object> paramList = new List<object>()
        {
            serverID,
        };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_WEAPON_SHOP_BUY, paramList);
    }

    public static void C2SRequestClearShopCDTime(int junfei)
    {
        List<object> paramList = new List<object>()
        {
            junfei,
        };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_WEAPON_SHOP_CLEAR_CD, paramList);
    }

    /// <summary>
    /// Arguments go in the order shown: weapon id first, slot second.
    /// </summary>
    public static void C2SRequestPutOnWeapon(string serverID, int pos)
    {
        List<object> paramList = new List<object>()
        {
            serverID,
            pos,
        };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_WEAPON_ARM_PUT_ON, paramList);
    }

    /// <summary>
    /// WeaponArm passes a weapon's serverID as weaponID, together with the slot it occupies.
    /// </summary>
    public static void C2SRequestTakeOffWeapon(string weaponID, int pos)
    {
        List<object> paramList = new List<object>()
        {
            weaponID,
            pos,
        };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_WEAPON_ARM_TAKE_OFF, paramList);
    }

    public static void C2SRequestStrengthWeapon(string serverID)
    {
        List<object> paramList = new List<object>()
        {
            serverID,
        };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_WEAPON_STRENGTHEN_EXECUTE, paramList);
    }

    /// <summary>
    /// The whole array goes as one list element rather than one element per id.
    /// </summary>
    public static void C2SRequestBreakDownWeapon(string[] serverIDs)
    {
        List<object> paramList = new List<object>()
        {
            serverIDs,
        };
        TcpRpc.Call(RpcDispatch.RPC_SERVER_WEAPON_LIB_BREAK_DOWN, paramList);
    }

    public static void S2CResponseWeaponData(object param)
    {
        List<object> objects = param as List<object>;
        // Only the first element is read; any further elements are ignored.
        Dictionary<string, object> allData = objects[0] as Dictionary<string, object>;
        WeaponSystem.OnUpdateWeaponData(allData);

    }

    public static void S2CResponseWeaponMoney(object param)
    {
        List<object> objects = param as List<object>;
        // The full list is forwarded, so the handler reads element positions itself.
        WeaponSystem.OnUpdateWeaponMoneyData(objects);    
    }

    public static void S2CResponseWeaponAdd(object param)
    {
        List<object> objects = param as List<object>;
        Dictionary<string, object> allData = objects[0] as Dictionary<string, object>;
        WeaponSystem.OnUpdateWeaponOnAdd(allData);
    }

    public static void S2CResponseShopData(object param)
    {
        List<object> objects = param as List<object>;
        Dictionary<string, object> allData = objects[0] as Dictionary<string, object>;
        WeaponSystem.OnUpdateShopData(allData);
    }

    public static void S2CResponseBuyWeapon(object param)
    {
        List<object> objects = param as List<object>;
        WeaponSystem.OnUpdateShopWeaponStatus(objects);
    }

    public static void S2CResponseClearShopCDTime(object param)
    {
        List<object> objects = param as List<object>;
        WeaponSystem.OnClearShopCDTime(objects);
    }

    public static void S2CResponsePutOnWeapon(object param)
    {
        List<object> objects = param as List<object>;
        Dictionary<string, object> allData = objects[0] as Dictionary<string, object>;
        WeaponSystem.OnUpdateWeaponOnPutOn(allData);
    }

    public static void S2CResponseTakeOffWeapon(object param)
    {
        List<object> objects = param as List<object>;
        Dictionary<string, object> allData = objects[0] as Dictionary<string, object>;
        WeaponSystem.OnUpdateWeaponOnTakeOff(allData);
    }

    public static void S2CResponseStrengthWeapon(object param)
    {
        List<object> objects = param as List<object>;
        Dictionary<string, object> allData = objects[0] as Dictionary<string, object>;
        WeaponSystem.OnUpdateWeaponOnStrengthen(allData);
    }

    public static void S2CResponseBreakDownWeapon(object param)
    {
        List<object> objects = param as List<object>;
        Dictionary<string, object> allData = objects[0] as Dictionary<string, object>;
        WeaponSystem.OnUpdateWeaponOnBreakDown(allData);
    }

}
