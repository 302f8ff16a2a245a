using UnityEngine;

/// <summary>
/// The HUD chat button's one-line preview of the newest chat message.
/// </summary>
public class MainInfoChat : MonoBehaviour
{
    public void ShowChat(string chat)
    {
        UILabel label = GetComponentInChildren<UILabel>(true);
        if (label != null)
            label.text = chat;
    }
}
