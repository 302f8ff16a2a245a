/*
 * Declares login states and login scopes, plus callbacks for a message packet, for a disconnect
 * that receives the socket, and a parameterless network notice.
 */
namespace Sword
{
    /// <summary>
    /// Most steps come in pairs, an action followed by its Wait state; None is last, so its value
    /// is 18, not 0.
    /// </summary>
    public enum LoginState
    {
        NotVerify,
        Verify,
        WaitVerify,
        ThirdPlatform,
        GetLoginKey,
        WaitGetLoginKey,
        GetServerList,
        WaitGetServerList,
        ChooseServer,
        WaitChooseServer,
        GetHost,
        WaitGetHost,
        Connect,
        WaitConnect,
        Logined,
        LoginError,
        BeAttack,
        IsBlock,
        None
    }

    public enum LoginType
    {
        LoginInner,
        LoginOuter,
        LoginAll,
        LoginNone
    }

    public delegate void MsgHandlerDelegate(MsgPacket mp);

    public delegate void OnDisconnectDelegate(System.Net.Sockets.Socket sock);

    public delegate void OnNetDelegate();   
}
