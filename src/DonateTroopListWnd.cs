using UnityEngine;

/// <summary>
/// The chat's troop-donation list window (Chat/TroopDonateListPanel); recvUid is the member who
/// receives the donated troops.
/// </summary>
public class DonateTroopListWnd : MonoBehaviour
{
    public int recvUid;
}
