/*
 * Wraps the space feature's network messages. Each C2S method sends one TcpRpc call with a
 * dispatch id and an optional argument, and each S2C method passes a server payload to its
 * handler. Star-list and transmit-point replies go into SpaceDataManager, and single star updates
 * go to SpaceSystem. The maintenance notice shows a dialog and calls
 * SpaceSystem.SetCanReqFight(true).
 */
using UnityEngine;

public class SpaceRpc
{
    public static void C2SGetSpaceData()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_SPACE_DATA, null);
    }

    public static void S2CGetSpaceData(object data)
    {
        SpaceDataManager.GetInstance().OnRefreshStars(data);
    }

    public static void C2SGetTransmitPoint()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_TRANSMIT_POINT, null);
    }

	public static void C2SCollect(int starID)
	{
		TcpRpc.Call(RpcDispatch.RPC_SERVER_SPACE_COLLECT, starID);
	}

    public static void S2CGetTransmitPoint(object data)
    {
        SpaceDataManager.GetInstance().OnRefreshPoint(data);
    }

    //购买传送点
    public static void C2SBuyTransmitPoint(int cnt)
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_BUY_TRANSMIT_POINT, cnt);
    }

    //放弃星球
    public static void C2SGiveUpStar(int starID)
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_GIVEUP_STAR, starID);
    }

    //更新星球数据
    public static void S2CUpdateStar(object data)
    {
        SpaceSystem.OnUpdateStar(data);
    }

    public static void S2CKuangzhanMaintain(object data)
    {
        AlertDialog.ShowDialog(null, null, "星系系统", "星球正在维护中", new string[] { "确定" }, AlertDialog.Style.Welcome);
        SpaceSystem.SetCanReqFight(true);
    }
}
