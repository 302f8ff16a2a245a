/// <summary>
/// Request ids of the old newbie guide and the nickname steps (RpcDispatch RPC_SERVER_*).
/// </summary>
public enum CommandId
{
    CLIENT_CHANGE_NICKNAME = RpcDispatch.RPC_SERVER_CHANGE_NICKNAME,
    CLIENT_NEWBIE_GUIDE_SET_DATA = RpcDispatch.RPC_SERVER_SET_NEWBIE_GUIDE_INFO,
    CLIENT_REQUEST_NEWBIE_GUIDE = RpcDispatch.RPC_SERVER_GET_NEWBIE_GUIDE_INFO,
    CLIENT_SUBMIT_NEWBIE_DATA = RpcDispatch.RPC_SERVER_SET_NEWBIE_GUIDE_LOG,
    CLIENT_RESET_NICKNAME = RpcDispatch.RPC_SERVER_GET_NICKNAME,
}
