/*
 * Shows a battle result panel. Open turns a list of per-soldier-type losses into one coloured text
 * block and passes it, with the win flag and two button callbacks, to InitWnd. InitWnd creates the
 * panel the first time and keeps it in the static myui, then reuses and reactivates it on later
 * calls, so Clear is what destroys it. The title, the text and both button handlers are set again
 * on every call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the result: a soldier type, how many of it died, and the total count shown beside it.
/// </summary>
public struct EduBattleResultBean
{
    public string soldiertype;
    public int deadnum;
    public int totalnum;
    public EduBattleResultBean(string _soldiertype, int _deadnum, int _totalnum)
    {
        soldiertype = _soldiertype;
        deadnum = _deadnum;
        totalnum = _totalnum;
    }
}

public class EduBattleResult
{
    static string MAIN_UI_PATH = "UI/Panels/EduBattleResult";

    static GameObject myui;

    public static void Open(UIEventManager.UIEventCallback returnBtnCb, UIEventManager.UIEventCallback replayhBtnCb, bool win, List<EduBattleResultBean> result)
    {
        string deadresult = string.Empty;

        foreach (EduBattleResultBean bean in result)
        {
            // The display name is always taken from the level-1 id of the type, whatever level
            // fought.
            string idForType = UtilString.GetIdFromTypeLevel(bean.soldiertype, 1);

            string name = ArmyNatureInfo.GetName(idForType);
            // A newline goes before every entry except the first, so two beans give two lines with
            // no trailing break.
            if (!deadresult.Equals(string.Empty))
            {
                deadresult += "\n";
            }
            // Example: a type named X with 3 dead out of 10 gives "X   3/10", with both numbers
            // wrapped in green colour tags.
            deadresult += string.Format("{0}   [00FF00]{1}[-]/[00FF00]{2}[-]", name, bean.deadnum.ToString(), bean.totalnum.ToString());
        }

        InitWnd(returnBtnCb, replayhBtnCb, win, deadresult);
    }

    public static void Clear()
    {
        // Unity's bool test treats a destroyed object as false, so a second Clear does nothing.
        if(myui)
        {
            GameObject.Destroy(myui);
            myui = null;
        }
    }

    static void InitWnd(UIEventManager.UIEventCallback returnBtnCb, UIEventManager.UIEventCallback replayhBtnCb, bool win, string result)
    {
        if (myui)
        {
            myui.gameObject.SetActive(true);
        }
        else
        {
            // Created under the stretch panel with the object name EduBattleResult. Later calls
            // reuse this instance until Clear.
            myui = UIManager.InstantiateToParent(MAIN_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "EduBattleResult").gameObject;
            myui.gameObject.SetActive(true);
        }
        if (win)
        {
            myui.transform.Find("win").gameObject.GetComponent<UILabel>().text = "[00AAFF]成功";
        }
        else
        {
            myui.transform.Find("win").gameObject.GetComponent<UILabel>().text = "[FF0000]失败";
        }
        myui.transform.Find("tip").gameObject.GetComponent<UILabel>().text = result;
        Transform returnBtn = myui.transform.Find("returnBtn");
        if (returnBtn)
        {
            UIEventSender returnBtnSenderScript = returnBtn.gameObject.GetComponent<UIEventSender>();
            if (!returnBtnSenderScript)
            {
                returnBtn.gameObject.AddComponent<UIEventSender>();
            }

            // Clicks are registered by the button's full scene path, after a UIEventSender is
            // added if the button has none. A panel without this child gets no handler.
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(returnBtn), returnBtnCb, null, 1);
        }

        Transform replayBtn = myui.transform.Find("replayBtn");
        if (replayBtn)
        {
            UIEventSender replayBtnSenderScript = replayBtn.gameObject.GetComponent<UIEventSender>();
            if (!replayBtnSenderScript)
            {
                replayBtn.gameObject.AddComponent<UIEventSender>();
            }

            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(replayBtn), replayhBtnCb, null, 1);
        }
    }

    

}
