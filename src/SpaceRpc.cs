using UnityEngine;

public class SpaceRpc
{
    public static void C2SGetSpaceData()
    {
        // The server answers through S2CGetSpaceData, which replaces all star data.
        TcpRpc.Call(2090, null);
    }

    public static void S2CGetSpaceData(object data)
    {
        SpaceDataManager.GetInstance().OnRefreshStars(data);
    }

    public static void C2SGetTransmitPoint()
    {
        TcpRpc.Call(2091, null);
    }

	public static void C2SCollect(int starID)
	{
		TcpRpc.Call(2093, starID);
	}

    public static void S2CGetTransmitPoint(object data)
    {
        SpaceDataManager.GetInstance().OnRefreshPoint(data);
    }

    //购买传送点
    public static void C2SBuyTransmitPoint(int cnt)
    {
        TcpRpc.Call(2094, cnt);
    }

    //放弃星球
    public static void C2SGiveUpStar(int starID)
    {
        TcpRpc.Call(2092, starID);
    }

    //更新星球数据
    public static void S2CUpdateStar(object data)
    {
        SpaceSystem.OnUpdateStar(data);
    }

    public static void S2CKuangzhanMaintain(object data)
    {
        AlertDialog.ShowDialog(null, null, "星系系统", "星球正在维护中", new string[] { "确定" }, AlertDialog.Style.Welcome);
        // Lets fight requests be sent again after the maintenance notice.
        SpaceSystem.SetCanReqFight(true);
    }
}
