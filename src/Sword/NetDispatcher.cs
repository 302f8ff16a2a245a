namespace Sword
{
    /// <summary>
    /// Every server message by its rpc id, after RpcDispatch (see TcpRpc.OnRpcClient).
    /// </summary>
    public class NetDispatcher : NotifyDispatcher
    {
        private static readonly NetDispatcher _instance = new NetDispatcher();

        public static NetDispatcher Instance
        {
            get { return _instance; }
        }
    }
}
