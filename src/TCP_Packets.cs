/// <summary>
/// Request ids of the starcraft fund (RpcDispatch RPC_SERVER_*_STARCRAFT_*).
/// </summary>
public enum TCP_Packets
{
    PlayerTechActivityBuyRequest = RpcDispatch.RPC_SERVER_PURCHASE_STARCRAFT_FUND,
    PlayerTechActivityInfoRequest = RpcDispatch.RPC_SERVER_GET_STARCRAFT_DATA,
    PlayerTechActivityPickTechRequest = RpcDispatch.RPC_SERVER_PICK_STARCRAFT_FUND,
}
