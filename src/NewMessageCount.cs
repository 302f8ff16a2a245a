using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unread counts shown as badges on the HUD buttons (mail, tasks). Counts are kept while the HUD
/// is closed and written into the badge whenever it exists.
/// </summary>
public class NewMessageCount
{
    public enum NewsCountType
    {
        Email,
        Achieve,
    }

    static Dictionary<NewsCountType, int> counts = new Dictionary<NewsCountType, int>();

    static Dictionary<NewsCountType, string> badgePaths = new Dictionary<NewsCountType, string>
    {
        { NewsCountType.Email, UIMainInfo.PATH_MAIN_MAIL_BTN + "/NewCount" },
        { NewsCountType.Achieve, UIMainInfo.PATH_MAIN_RENWU_BTN + "/NewCount" },
    };

    /// <summary>
    /// Asks the server for the new-mail count; the reply (1007) sets the Email count.
    /// </summary>
    public static void GetS2CNewAmount()
    {
        TcpRpc.Call(RpcDispatch.RPC_SERVER_EMAIL_NEW_NUM, null);
    }

    public static void SetCount(int count, NewsCountType type)
    {
        counts[type] = count;
        Refresh(type);
    }

    public static int GetCount(NewsCountType type)
    {
        int count;
        counts.TryGetValue(type, out count);
        return count;
    }

    static void Refresh(NewsCountType type)
    {
        Transform badge = UIManager.GetUITransform(badgePaths[type]);
        if (!badge)
        {
            return;
        }
        NewCountItem item = badge.GetComponent<NewCountItem>();
        if (item != null)
        {
            item.Amount = GetCount(type);
        }
    }

    public static void Clear()
    {
        counts.Clear();
    }
}
