/*
 * Frames and routes the game's TCP RPC messages. Outgoing calls go through Rpc, which serializes
 * [id, data] to JSON, zlib-compresses it, prefixes a length and sends it on the shared Net
 * connection. Incoming frame bodies reach OnRpcClient, which reverses the encoding, runs any
 * handler registered in DicRpcAction and then hands the message to RpcDispatch and NetDispatcher.
 * Web proxy replies carry an inner id and are routed by it, and login and web replies also update
 * the server time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;


public class TcpRpc
{
    /// <summary>
    /// Size of the length prefix that Rpc builds with UtilString.IntToBytes.
    /// </summary>
    public const int PROTOCOL_HEADER_LENGTH = 4;

    // login proto.
    public const int RPC_TYPE_LOGIN = 1;
    public const int RPC_TYPE_WEB_PROXY = 2;
    public const int RPC_TYPE_HEARTBEAT = 3;
    public const float HEARTBEAT_INTERVAL = 10f;    // 10sec

    // Client RPC Type
    public const int RPC_TYPE_CLIENT_PVE = 3;
    /// <summary>
    /// Client ids key incoming messages in DicRpcAction, while the server ids below are what Rpc
    /// sends. The two sets reuse numbers: 4 is incoming PVP but outgoing PVE, and 3 is both the
    /// outgoing heartbeat and incoming PVE, so the direction decides the meaning.
    /// </summary>
    public const int RPC_TYPE_CLIENT_PVP = 4;
    public const int RPC_TYPE_CLIENT_ARENA = 8;
    public const int RPC_TYPE_CLIENT_EXIT_FIGHT = 5;
    public const int RPC_TYPE_CLIENT_PVP_END_FIGHT = 6;
    public const int RPC_TYPE_CLIENT_PVE_END_FIGHT = 7;
    public const int RPC_TYPE_CLIENT_ARENA_END_FIGHT = 9;
    public const int RPC_TYPE_CLIENT_CHALLENGE_FIGHT = 10;
    public const int RPC_TYPE_CLIENT_END_CHALLENGE_FIGHT = 11;
    public const int RPC_TYPE_CLIENT_EVP = 12;
    public const int RPC_TYPE_CLIENT_EVP_END_FIGHT = 13;
    public const int RPC_TYPE_CLIENT_EVP_BUY_RESET = 14;
    public const int RPC_TYPE_CLIENT_PVP_NEXT = 15;
    public const int RPC_TYPE_CLIENT_START_KUANGZHAN = 16;
    public const int RPC_TYPE_CLIENT_END_KUANGZHAN = 17;
    public const int RPC_CLIENT_ATTACK_PIRATE = 200;
    public const int RPC_CLIENT_ATTACK_PIRATE_END_FIGHT = 201;

    // Server RPC TYpe
    public const int RPC_TYPE_SERVER_PVE = 4;
    public const int RPC_TYPE_SERVER_PVP = 5;
    public const int RPC_TYPE_SERVER_ARENA = 8;
    public const int RPC_TYPE_SERVER_FIGHT_EVENT = 6;
    public const int RPC_TYPE_SERVER_END_FIGHT = 7;
    public const int RPC_TYPE_SERVER_UNIVERSE_INFO = 9;
    public const int RPC_TYPE_SERVER_EXPLORE_UNIVERSE = 10;
    public const int RPC_TYPE_SERVER_REQ_HELP_SOLDIER = 11;
    public const int RPC_TYPE_SERVER_BUY_HELP_SOLDIER = 12;
    public const int RPC_TYPE_SERVER_CHALLENGE_INVITE_FIGHT = 13;
    public const int RPC_TYPE_SERVER_EVP = 14;
    public const int RPC_TYPE_SERVER_EVP_BUY_RESET = 15;
    public const int RPC_TYPE_SERVER_EVP_HOME = 16;
    public const int RPC_TYPE_SERVER_PVP_NEXT = 17;
    public const int RPC_TYPE_SERVER_SHILIAN = 18;
    public const int RPC_TYPE_SERVER_REVENGE = 19;
    public const int RPC_SERVER_CLIENT_TIME = 20;
    public const int RPC_SERVER_KUANGZHAN = 21;

    /// <summary>
    /// These two ids are used in both directions: 4600 is sent to start a defense fight and is also
    /// registered as an incoming handler, as is 4601.
    /// </summary>
    public const int RPC_SERVER_START_DEFENSE_FIGHT = 4600;
    public const int RPC_SERVER_END_DEFENSE_FIGHT = 4601;

    delegate void RpcAction(object data);

    static float lastHeartBeatTime = 0.0f;

    /// <summary>
    /// Maps an incoming message id to its first handler; filled once by the static constructor.
    /// </summary>
    static Dictionary<int, RpcAction> DicRpcAction;

    static TcpRpc()
    {
        // Dictionary.Add throws on a repeated key, which would fail the static constructor and
        // make TcpRpc unusable, so each id may appear here only once.
        DicRpcAction = new Dictionary<int, RpcAction>();
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_PVP, RpcDispatch.RpcClientPVP);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_PVE, RpcDispatch.RpcClientPVE);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_ARENA, RpcDispatch.RpcClientArena);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_EXIT_FIGHT, RpcDispatch.RpcClientExitFight);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_PVP_END_FIGHT, RpcDispatch.RpcClientPVPEndFight);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_PVE_END_FIGHT, RpcDispatch.RpcClientPVEEndFight);
        DicRpcAction.Add(TcpRpc.RPC_SERVER_END_DEFENSE_FIGHT, RpcDispatch.RpcClientDefenseEndFight);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_ARENA_END_FIGHT, RpcDispatch.RpcClientArenaEndFight);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_CHALLENGE_FIGHT, RpcDispatch.RpcClientChallengeFight);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_END_CHALLENGE_FIGHT, RpcDispatch.RpcClientEndChallengeFight);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_EVP, RpcDispatch.RpcClientEVP);
        DicRpcAction.Add(TcpRpc.RPC_SERVER_START_DEFENSE_FIGHT, RpcDispatch.RpcClientDefense);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_EVP_END_FIGHT, RpcDispatch.RpcClientEvpEndFight);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_EVP_BUY_RESET, EvpFightLogic.EvpReset);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_PVP_NEXT, RpcDispatch.RpcClientPvpNext);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_START_KUANGZHAN, RpcDispatch.RpcClientStartKuangzhan);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_CLIENT_END_KUANGZHAN, RpcDispatch.RpcClientEndKuangzhan);

        DicRpcAction.Add(TcpRpc.RPC_TYPE_LOGIN, RpcLogin);
        DicRpcAction.Add(TcpRpc.RPC_TYPE_WEB_PROXY, RpcWeb);

        DicRpcAction.Add(TcpRpc.RPC_CLIENT_ATTACK_PIRATE, RpcDispatch.RpcClientAP);
        DicRpcAction.Add(TcpRpc.RPC_CLIENT_ATTACK_PIRATE_END_FIGHT, RpcDispatch.RpcClientAPEndFight);
    }

    public static void OnRpcClient(byte[] content)
    {
        // Null or empty frames are logged and dropped before decompression.
        if (content == null || content.Length <= 0)
        {
            UtilLog.LogError("rpc content is empty");
            return;
        }

        byte[] decompressed = UtilCompress.zlibDecompress(content);
        string jsonStr = UtilString.BytesToString(decompressed);

        // The payload must be a JSON array [id, data]. MiniJSON parses whole numbers as Int64,
        // which is why the id is cast twice.
        var msg = (List<object>)MiniJSON.Json.Deserialize(jsonStr);
        UtilLog.LogNet("s2c:" + jsonStr);

        int rpcId = (int)((Int64)msg[0]);
        RpcAction action = null;

        // Ids with no entry skip this step but still go to the dispatchers below.
        if (TcpRpc.DicRpcAction.TryGetValue(rpcId, out action))
            action(msg[1]);

        // Web proxy traffic is dispatched by RpcWeb under its inner id, so the outer id 2 is not
        // dispatched here.
        if(rpcId!=TcpRpc.RPC_TYPE_WEB_PROXY)
        {
            RpcDispatch.Dispatch(rpcId, msg[1]);
            Sword.NetDispatcher.Instance.Dispatch(rpcId, msg[1]);
        }
    }

    public static void RpcLogin(object data)
    {
        // Login reply: index 0 is the user id as a numeric string and index 1 is the server time;
        // the whole list then goes on to RpcDispatch.RpcClientLogin.
        List<object> resqData = (List<object>)data;
        string userId = (string)resqData[0];
        Sword.Singleton<RoleModel>.Instance.RoleInfo.Id = Sword.Util.ToInt(userId);
        ClientStore.SetUserId(userId);
        // System.Convert.ToInt32 throws if the id string is not a valid int.
        int iUserId = System.Convert.ToInt32(userId);
        UserData.SetUserID(iUserId);
        //解析服务器时间
        int serverTime = (int)(Int64)resqData[1];
        TimeManager.SetServerTime(serverTime);
        RpcDispatch.RpcClientLogin(resqData);
    }

    public static void RpcWeb(object data)
    {
        // Web reply: [innerId, payload, serverTime]; the server time is set before the payload is
        // dispatched.
        List<object> resqData = (List<object>)data;
        int webRpcId = (int)((Int64)resqData[0]);
        object rest = resqData[1];
        //解析服务器时间
        int serverTime = (int)(Int64)resqData[2];
        TimeManager.SetServerTime(serverTime);
        RpcDispatch.Dispatch(webRpcId, rest);
        Sword.NetDispatcher.Instance.Dispatch(webRpcId, rest);
    }

    public static void CallLogin(object rpcData)
    {
        Rpc(RPC_TYPE_LOGIN, rpcData);
    }

    public static void ReqStartPVP(string opponentId)
    {
        Rpc(RPC_TYPE_SERVER_PVP, opponentId);
    }
    //争粮
    public static void ReqKuangzhanFight(int mineId)
    {
        Rpc(RPC_SERVER_KUANGZHAN, mineId);
    }
    public static void Revenge(string opponentId)
    {
        Rpc(RPC_TYPE_SERVER_REVENGE, opponentId);
    }

    public static void ReqStartShilian(int shilianId, string opponentId)
    {
        // Sent as a two-item array with shilianId first.
        List<object> data = new List<object> { shilianId, opponentId };
        Rpc(RPC_TYPE_SERVER_SHILIAN, data);
    }

    public static void ReqStartPVPNext(bool first)
    {
        if (first)
        {
            Rpc(RPC_TYPE_SERVER_PVP_NEXT, 1);
        }
        else
        {
            Rpc(RPC_TYPE_SERVER_PVP_NEXT, 0);
        }
    }

    public static void ChallengeInviteFight(string opponentId)
    {
        Rpc(RPC_TYPE_SERVER_CHALLENGE_INVITE_FIGHT, opponentId);
    }

    public static void ReqHelpSoldier()
    {
        // Requests without arguments send an empty string as their data.
        Rpc(RPC_TYPE_SERVER_REQ_HELP_SOLDIER, string.Empty);
    }

    public static void BuyHelpSoldier()
    {
        Rpc(RPC_TYPE_SERVER_BUY_HELP_SOLDIER, string.Empty);
    }

    public static void BuyEvpReset()
    {
        Rpc(TcpRpc.RPC_TYPE_SERVER_EVP_BUY_RESET, string.Empty);
    }

    public static void ReqUniverseInfo()
    {
        Rpc(RPC_TYPE_SERVER_UNIVERSE_INFO, string.Empty);
    }

    public static void ExploreUniverse(int leftDownX, int leftDownY, int rightUpX, int rightUpY)
    {
        // The server receives the corners in this order: [leftDownX, leftDownY, rightUpX,
        // rightUpY].
        List<object> queryParams = new List<object>();
        queryParams.Add(leftDownX);
        queryParams.Add(leftDownY);
        queryParams.Add(rightUpX);
        queryParams.Add(rightUpY);

        Rpc(RPC_TYPE_SERVER_EXPLORE_UNIVERSE, queryParams);
    }

    public static void ReqStartPVE(int fubenId)
    {
        Rpc(RPC_TYPE_SERVER_PVE, fubenId);
    }

    public static void ReqStartArena(string opponentId)
    {
        Rpc(RPC_TYPE_SERVER_ARENA, opponentId);
    }

    public static void ReqStartEVP(int evpId)
    {
        Rpc(RPC_TYPE_SERVER_EVP, evpId);
    }

    public static void ReqStartDefenseEVP(int id)
    {
        Rpc(RPC_SERVER_START_DEFENSE_FIGHT, id);
    }

    public static void ReqEndFight()
    {
        Rpc(RPC_TYPE_SERVER_END_FIGHT, string.Empty);
    }

    public static void ReqEvpShutdown()
    {
        Rpc(RPC_TYPE_SERVER_EVP_HOME, string.Empty);
    }

    public static void SyncFightEvent(object rpcData)
    {
        Rpc(RPC_TYPE_SERVER_FIGHT_EVENT, rpcData);
    }

    public static void SyncClientTime(int time)
    {
        Rpc(RPC_SERVER_CLIENT_TIME, time);
    }

    public static void CallHeartBeat()
    {
        Rpc(RPC_TYPE_HEARTBEAT, string.Empty);
    }

    /// <summary>
    /// For example, Rpc(4, 7) serializes to the JSON [4,7], which is then encoded and compressed.
    /// The prefix holds the compressed length, not the JSON length.
    /// </summary>
    private static void Rpc(int rpcId, object data)
    {
        List<object> rpcData = new List<object>();
        rpcData.Add(rpcId);
        rpcData.Add(data);

        string jsonStr = MiniJSON.Json.Serialize(rpcData);

        byte[] tbByte = UtilString.StringToBytes(jsonStr);
        tbByte = UtilCompress.zlibCompress(tbByte, -1);

        int iSize = tbByte.Length;
        byte[] sizeByte = UtilString.IntToBytes(iSize);

        byte[] sendByte = UtilString.ConcatByteArray(sizeByte, tbByte);

        Net net = SingletonComUpdate<Net>.Instance;

        // With no connected Net, the message is built but dropped: a warning is logged, the socket
        // error message is shown, and nothing is kept for later.
        if (net == null || !net.HaveConnected())
        {
            UtilLog.LogWarning("no net obj when rpc:" + rpcId + "," + data);
            Login.OnSocketErrorMsg("网络错误");
            return;
        }

        net.TcpSend(sendByte);

        // Logged only after TcpSend, so a dropped call never appears as c2s in the net log.
        UtilLog.LogNet("c2s:" + jsonStr);
    }

    /// <summary>
    /// Wraps the call as [rpcId, rpcData] inside a web proxy message, the same shape RpcWeb reads
    /// from replies, which add a server time.
    /// </summary>
    public static void CallWebProxy(int rpcId, object rpcData)
    {
        List<object> webRpcData = new List<object>();
        webRpcData.Add(rpcId);
        webRpcData.Add(rpcData);
        Rpc(RPC_TYPE_WEB_PROXY, webRpcData);
    }

    /// <summary>
    /// Sends rpcId directly without the proxy wrapper; rpcData defaults to null, which is
    /// serialized as JSON null.
    /// </summary>
    public static void Call(int rpcId, object rpcData = null)
    {
        Rpc(rpcId, rpcData);
    }

    /// <summary>
    /// Alliance actions, numbered as RpcDispatch's RPC_SERVER_ALLIANCE_* requests.
    /// </summary>
    public enum ActionId
    {
        LeagueDismiss = RpcDispatch.RPC_SERVER_ALLIANCE_DISMISS,
        LeagueQuit = RpcDispatch.RPC_SERVER_ALLIANCE_LEAVE,
        LeagueKick = RpcDispatch.RPC_SERVER_ALLIANCE_KICK,
        LeagueAppoint = RpcDispatch.RPC_SERVER_ALLIANCE_APPOINT,
        AllianceApplyPresident = RpcDispatch.RPC_SERVER_ALLIANCE_APPLY_PRESIDENT,
    }

    /// <summary>
    /// Casts the enum to its request id and sends it the same way as Call(int).
    /// </summary>
    public static void Call(ActionId actionId, object rpcData = null)
    {
        Rpc((int)actionId, rpcData);
    }
}
