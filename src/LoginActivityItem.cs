/*
 * Click component that closes the hub and opens the activity type set in rewardType.
 */
using UnityEngine;

public class LoginActivityItem:MonoBehaviour
{
    public LoginActivity.ActivityType rewardType = LoginActivity.ActivityType.LoginReward;
    private void OnClick()
    {
        LoginActivity.OnClose();
        LoginActivity.OpenActivityByType(rewardType);
    }
}
