/// <summary>
/// Request ids of the universe super soldier screen (RpcDispatch RPC_SERVER_UNIVERS_SPSOLDIER_*).
/// </summary>
public enum CmdId
{
    UniverseSuperSolderResearch = RpcDispatch.RPC_SERVER_UNIVERS_SPSOLDIER_RES,
    UnicerseSuperSolderTrain = RpcDispatch.RPC_SERVER_UNIVERS_SPSOLDIER_TRAIN,
}
