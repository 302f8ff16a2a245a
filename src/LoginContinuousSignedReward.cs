/*
 * Runs a seven-day sign-in reward panel. Open shows the panel, closes the building menu and asks
 * the server for the current sign-in state; Active builds the panel once, caches its dialog,
 * highlight and seven item buttons, and wires every button to RequestReward. Each request
 * registers a listener on NetDispatcher that the handler removes after a reply it processes: call
 * 2056 pairs with reply 2058 for status, and 2057 with 2059 for claiming. The status reply fills
 * index, canToday and rewards, which UpdateUI paints onto the buttons, and a successful claim
 * shows the reward dialog and then refreshes the status.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;

public class LoginContinuousSignedReward : MonoBehaviour
{
    public static Transform signedRewardTr;
    public static Transform alertDialogTr;
    public static Transform apertureTr;
    public static List<UIButton> itemBtnList;

    /// <summary>
    /// Number of item buttons Active looks up, named Item0 through Item6; ItemList must contain all
    /// of them.
    /// </summary>
    public static readonly int CONTINUOUS_LENGTH = 7;     //连续签到数量
    /// <summary>
    /// Today's slot in the sequence; slots below it count as already claimed. Set from the "index"
    /// field of the status reply.
    /// </summary>
    private static int index;
    /// <summary>
    /// Per-day reward amounts from the server, in slot order.
    /// </summary>
    private static List<int> rewards;   //金币数量

    /// <summary>
    /// Whether today's slot can still be claimed, from "cantoday" being 1.
    /// </summary>
    private static bool canToday = true;
    private static int _newCount;
    public static int NewCount
    {
        get { return _newCount; }
        set
        {
            _newCount = value;
            // The setter forwards the count to LoginActivity under this activity's ID.
            LoginActivity.SetNewCountByActivityID(LoginActivity.ActivityID.LoginContinuousSignedReward, _newCount);
        }
    }
    

    #region                                          Event

    public static void Open()
    {
        if (LoginContinuousSignedReward.IsCanOpen())
        {
            Active(true);
            Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.BuildingMenu);
            RequestRewardStatus();
        }
    }

    public static void Active(bool active)
    {
        if (signedRewardTr != null)
        {
            signedRewardTr.gameObject.SetActive(active);
        }
        else
        {
            signedRewardTr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginContinuousSignedReward");
            if (signedRewardTr == null)
            {
                string signedRewardName = UtilString.GetChildName("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginContinuousSignedReward");
                signedRewardTr = UIManager.GetOrCreateUI(UtilString.GetParentPath("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/LoginContinuousSignedReward"), signedRewardName, LoginReward.GetLoginRewardPrefabPath(signedRewardName));
            }

            if (signedRewardTr != null)
            {
                signedRewardTr.localScale = new Vector3(1f, 1f, 1f);
                signedRewardTr.gameObject.SetActive(active);

                // Child lookups run only when the panel is first found or created; later calls
                // reuse these cached transforms.
                alertDialogTr = signedRewardTr.FindChild("AlertDialog");
                apertureTr = signedRewardTr.FindChild("Aperture");
                itemBtnList = new List<UIButton>();
                Transform itemList = signedRewardTr.FindChild("ItemList");
                for (int i = 0; i < CONTINUOUS_LENGTH; i++)
                {
                    Transform itemTrans = itemList.FindChild("Item" + i);
                    UIButton itemBtn = itemTrans.GetComponent<UIButton>();
                    itemBtnList.Add(itemBtn);
                    // The handler ignores its argument and sends no arguments, so which slot was
                    // clicked is not passed to the server.
                    UIEventListener.Get(itemBtn.gameObject).onClick = RequestReward;
                }
            }
            else
            {
                UtilLog.LogError("can't find LoginContinuousReward panel!");
            }

        }
    }

    public static void OnCloseClick(UIEventSender sender)
    {
        Sword.Singleton<Sword.ViewMgr>.Instance.Close(Sword.ViewMgr.Old.LoginContinuousSignedReward);
    }
    #endregion

    /// <summary>
    /// 关闭并刷新LoginActivity界面
    /// </summary>
    public static void Close()
    {
        Clear();
        Sword.Singleton<Sword.ViewMgr>.Instance.Open(Sword.ViewMgr.Old.LoginActivity);
    }

    /// <summary>
    /// 清除UI
    /// </summary>
    public static void Clear()
    {
        if (signedRewardTr)
        {
            GameObjectUtil.DestroySelf(signedRewardTr.gameObject);
            // Nulling the field makes the next Active search for or rebuild the panel and cache
            // its children again.
            signedRewardTr = null;
        }
    }

    public static void RequestReward(object obj)
    {
        TcpRpc.Call(2057, null);
        NetDispatcher.Instance.AddListener(2059, ReceiveReward);
    }

    public static void ReceiveReward(int rpcId, object args)
    {
        List<object> lArgs = (List<object>)args;
        if (lArgs == null)
        {
            return;
        }
        // The first element is a long where 1 means success; any other value leaves the panel
        // unchanged, though the listener is still removed.
        bool result = ((long)lArgs[0]) == 1 ? true : false;
        if (result)
        {
            ShowAlertDialog();
            // Refreshing status after a claim updates index and canToday, so UpdateUI locks the
            // slot just claimed.
            RequestRewardStatus();
        }
        NetDispatcher.Instance.RemoveListener(2059, ReceiveReward);
    }

    public static void RequestRewardStatus()
    {
        TcpRpc.Call(2056, null);
        NetDispatcher.Instance.AddListener(2058, ReceiveRewardStatus);
    }

    public static void ReceiveRewardStatus(int rpcId, object args)
    {
        List<object> lArgs = (List<object>)args;
        Dictionary<string, object> data = (Dictionary<string, object>)lArgs[0];
        if (data == null)
        {
            return;
        }
        // Server numbers arrive boxed as long, so each is unboxed as long before narrowing;
        // unboxing straight to int would throw.
        index = (int)((long)data["index"]);
        canToday = ((long)data["cantoday"] == 1) ? true : false;
        rewards = new List<int>();
        List<object> rewardList = (List<object>)data["rewardlist"];
        for (int i = 0; i < rewardList.Count; i++)
        {
            rewards.Add((int)((long)rewardList[i]));
        }

        // UpdateUI uses the buttons and highlight cached by Active, so the panel must be built
        // before this reply arrives.
        UpdateUI();

        NetDispatcher.Instance.RemoveListener(2058, ReceiveRewardStatus);
    }

    public static void ShowAlertDialog()
    {
        // This runs before the refreshed status arrives, so index still points at the slot just
        // claimed; with index 2 and rewards 10, 20, 30, the dialog shows 30. An index past the
        // list shows 0.
        int rewardValue = (index < rewards.Count) ? rewards[index] : 0;
        alertDialogTr.FindChild("Count").GetComponent<UILabel>().text = "[fff157]" +
        rewardValue + "[-]";
        // The dialog stays active; it is shown by moving it to the origin and hidden by moving it
        // 1500 units up.
        alertDialogTr.localPosition = new Vector3(0, 0, 0);
        Transform btnTrans = alertDialogTr.FindChild("CloseBt");
        // Assigning onClick replaces any earlier handler, so repeated shows never stack close
        // handlers.
        UIEventListener.Get(btnTrans.gameObject).onClick = delegate(GameObject btn)
        {
            HideAlertDialog();
        };
    }

    public static void HideAlertDialog()
    {
        alertDialogTr.localPosition = new Vector3(0, 1500, 0);
        Transform btnTrans = alertDialogTr.FindChild("CloseBt");
        // Clearing the handler leaves the close button inert while the dialog is hidden.
        UIEventListener.Get(btnTrans.gameObject).onClick = null;
    }

    public static bool IsCanOpen()
    {
        return true;
    }

    public static void UpdateUI()
    {
        // Each slot takes one of three looks by comparing i to index; with index 2 and canToday
        // true, slots 0 and 1 are locked with Double shown, slot 2 stays clickable, and later
        // slots are locked with Double hidden.
        for (int i = 0; i < rewards.Count; i++)
        {
            if (i < index)
            {
                itemBtnList[i].enabled = false;
                itemBtnList[i].GetComponent<BoxCollider>().enabled = false;
                itemBtnList[i].GetComponent<UIButtonScale>().enabled = false;
                GameObjectUtil.GetChild<UISprite>(itemBtnList[i].gameObject, "Double").enabled = true;
                GameObjectUtil.GetChild<UISprite>(itemBtnList[i].gameObject, "bg_2").spriteName = "7t_di_2";
            }
            else if (i == index)
            {
                // A claimable today keeps its button enabled; otherwise today looks and behaves
                // like a claimed slot.
                if (canToday)
                {
                    GameObjectUtil.GetChild<UISprite>(itemBtnList[i].gameObject, "Double").enabled = false;
                    GameObjectUtil.GetChild<UISprite>(itemBtnList[i].gameObject, "bg_2").spriteName = "7t_di_1";
                }
                else
                {
                    itemBtnList[i].enabled = false;
                    itemBtnList[i].GetComponent<BoxCollider>().enabled = false;
                    itemBtnList[i].GetComponent<UIButtonScale>().enabled = false;
                    GameObjectUtil.GetChild<UISprite>(itemBtnList[i].gameObject, "Double").enabled = true;
                    GameObjectUtil.GetChild<UISprite>(itemBtnList[i].gameObject, "bg_2").spriteName = "7t_di_2";
                }
            }
            else
            {
                // Future days share the locked background with claimed days but hide Double, which
                // tells them apart.
                itemBtnList[i].enabled = false;
                itemBtnList[i].GetComponent<BoxCollider>().enabled = false;
                itemBtnList[i].GetComponent<UIButtonScale>().enabled = false;
                GameObjectUtil.GetChild<UISprite>(itemBtnList[i].gameObject, "Double").enabled = false;
                GameObjectUtil.GetChild<UISprite>(itemBtnList[i].gameObject, "bg_2").spriteName = "7t_di_2";
            }
            // Each slot's label shows its reward amount wrapped in NGUI colour markup.
            GameObjectUtil.GetChild<UILabel>(itemBtnList[i].gameObject, "Day").text = "[fff157]" +
                rewards[i] + "[-]";
        }
        if (canToday)
        {
            apertureTr.gameObject.SetActive(true);
            // The highlight is reparented to today's button and its local position and rotation
            // zeroed, so it sits centred on it; this needs index to be a valid button position.
            apertureTr.transform.parent = itemBtnList[index].transform;
            apertureTr.transform.localPosition = Vector3.zero;
            apertureTr.transform.localEulerAngles = Vector3.zero;
        }else
        {
            apertureTr.gameObject.SetActive(false);
        }
    }

}
