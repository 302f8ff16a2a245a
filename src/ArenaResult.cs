/*
 * Shows the arena result panel as a single static instance held in myui. Open builds the panel,
 * fills the rank, destroy-percent, star and gold sections, and picks the win or loss layout. It
 * then schedules two timed reveals: the rank arrow after 1 s, but only for a win that changed
 * rank, and the return button after 1.5 s. Pressing return hands ArenaCtrl.OpenWithoutCheck to the
 * onBtnClick delegate and destroys the panel. Clear offers the same teardown from outside.
 */
using System;
using UnityEngine;
using Sword;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

using GameObject = UnityEngine.GameObject;
using Transform = UnityEngine.Transform;


public class ArenaResult : MonoBehaviour
{
    /// <summary>
    /// The handler receives a callback to run once the game's main scene has been set up again;
    /// ArenaResult passes ArenaCtrl.OpenWithoutCheck.
    /// </summary>
    public delegate void BtnClickDelegate(Main.RunAfterInitDelegate cb);
    public static BtnClickDelegate onBtnClick;

    /// <summary>
    /// Shared by all static members. The delayed effects test it so they do nothing once the panel
    /// has been destroyed.
    /// </summary>
    static GameObject myui;
    private static string MAIN_UI_PATH = "UI/Panels/ArenaResult";

    //打完竞技场之后显示
    public static void Open(bool won, int mylevel, int targetlevel, string myname, string targetname, int rankIncr, int destroyPercent,int star,int starGold)
    {
        // The panel is parented under the stretch panel and named ArenaResult; myui is replaced
        // without destroying any earlier instance.
        myui = UIManager.InstantiateToParent(MAIN_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "ArenaResult").gameObject;

        UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(myui.transform.Find("return")), fight_callback, null);

        myui.transform.Find("percent").gameObject.GetComponent<UILabel>().text = destroyPercent.ToString() + "%" ;

        if (won)
        {
            // A rank change of zero shows the unchanged-rank layout even on a win.
            if (rankIncr != 0)
            {
                myui.transform.Find("myname").gameObject.GetComponent<UILabel>().text = myname;
                myui.transform.Find("targetname").gameObject.GetComponent<UILabel>().text = targetname;
                myui.transform.Find("bubian").gameObject.SetActive(false);
                // The tip places targetlevel first and mylevel second, so it reads from the old
                // rank to the new one.
                myui.transform.Find("wintip/tip").gameObject.GetComponent<UILabel>().text = string.Format("从第[00FF00]{0}[-]上升到第[00FF00]{1}[-]名", targetlevel.ToString(), mylevel.ToString());
                TimeManager.RunAfterTime(1, Effect1);
            }
            else
            {
                myui.transform.Find("myname").gameObject.SetActive(false);
                myui.transform.Find("targetname").gameObject.SetActive(false);
                myui.transform.Find("wintip").gameObject.SetActive(false);
                myui.transform.Find("bubian").gameObject.SetActive(true);
            }
            AudioManager.PlayOnce("m146");
        }
        else
        {
            myui.transform.Find("myname").gameObject.SetActive(false);
            myui.transform.Find("targetname").gameObject.SetActive(false);
            myui.transform.Find("win").gameObject.SetActive(false);
            myui.transform.Find("fail").gameObject.SetActive(true);
            myui.transform.Find("wintip").gameObject.SetActive(false);
            myui.transform.Find("bubian").gameObject.SetActive(true);

            AudioManager.PlayOnce("m147");
        }

        // Both the arrow and the return button start hidden and are revealed by the timed
        // callbacks.
        myui.transform.Find("UI_jiantou_1").gameObject.SetActive(false);
        myui.transform.Find("return").gameObject.SetActive(false);

        TimeManager.RunAfterTime(1.5f, CloseEffect);
        BattleResultEffect2(starGold);
        BattleResultEffect1(star);
    }
    
    /// <summary>
    /// Shows one star per point, capped at three. For example, star 2 enables Star1 and Star2 and
    /// hides Star3. Zero or negative hides the whole star group.
    /// </summary>
    public static void BattleResultEffect1(int star)
    {
        if (myui)
        {
            if (star > 0)
            {
                Transform starTf = myui.transform.Find("Detail/Star");
                starTf.gameObject.SetActive(true);
                starTf.FindChild("Star3").gameObject.SetActive(star > 2 ? true : false);
                starTf.FindChild("Star2").gameObject.SetActive(star > 1 ? true : false);
                starTf.FindChild("Star1").gameObject.SetActive(star > 0 ? true : false);
            }
            else
            {
                Transform starTf = myui.transform.Find("Detail/Star");
                starTf.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A positive gold amount reveals the reward list with the crystal counter set to that amount,
    /// and clears the rankadd label. Otherwise only the resTip object is shown.
    /// </summary>
    public static void BattleResultEffect2(int starGoldValue)
    {
        if (myui)
        {
            Transform resDetailTf = myui.transform.Find("Detail/Res");
            Transform resTipTf = resDetailTf.FindChild("resTip");
            Transform propListTf = resDetailTf.FindChild("PropsList");

            if (starGoldValue > 0)
            {
                // The Res panel is made fully transparent before it is activated.
                resDetailTf.gameObject.GetComponent<UIPanel>().alpha = 0.0f;
                resDetailTf.gameObject.SetActive(true);
                resDetailTf.FindChild("rankadd").GetComponent<UILabel>().text = string.Empty;
                SCNumScrollIconShaker numScrollIconShaker = propListTf.FindChild("_0Crystal/Crystal").GetComponent<SCNumScrollIconShaker>();
                numScrollIconShaker.Amount = starGoldValue;

                propListTf.gameObject.SetActive(true);
                resTipTf.gameObject.SetActive(false);
            }
            else
            {
                propListTf.gameObject.SetActive(false);
                  resTipTf.gameObject.SetActive(true);
            }
        }
    }

    private static void Effect1(System.Object args)
    {
        if (myui) myui.transform.Find("UI_jiantou_1").gameObject.SetActive(true);
    }

    private static void CloseEffect(System.Object args)
    {
        if (myui) myui.transform.Find("return").gameObject.SetActive(true);
            

    }

    /// <summary>
    /// onBtnClick must be set before this runs; ArenaFightLogic.EndFight assigns it right after
    /// Open.
    /// </summary>
    private static void fight_callback(System.Object args)
    {
        onBtnClick.Invoke((Main.RunAfterInitDelegate)ArenaCtrl.OpenWithoutCheck);

        Destroy(myui);
        myui = null;
    }


    /// <summary>
    /// Destroys the panel if it still exists; calling it again, or after the return button, does
    /// nothing.
    /// </summary>
    public static void Clear()
    {
        if (myui)
        {
            Destroy(myui);
            myui = null;
        }
    }
}
