/*
 * Shows the military rank panel. A static factory instantiates the RankList prefab once and adds
 * this component, whose Awake fills the labels from the player's merit and registers click
 * handlers on the panel's background and close children. The panel object, the component and one
 * activation callback are kept in static fields shared by every caller. Clear unregisters the
 * handlers, destroys the panel and, when asked, reports true to the callback once before dropping
 * it; making the panel visible reports false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sword;


public class Rank : MonoBehaviour
{
    private static string MAIN_UILIST_PATH = "UI/Panels/RankList";
    private static GameObject myuilist = null;
    public delegate void RankActiveDelegate(bool active);
    public static RankActiveDelegate onRankActive;

	private static Rank instance = null;

    public void SetVisible(bool visible)
    {
        myuilist.SetActive(visible);
        if (visible)
        {
            onRankActive(false);
        }
    }

    public static void Clear(bool doonRankActive)
    {
        if (myuilist)
        {
            // Handlers are unregistered by the children's full paths, so this must run while the
            // panel still exists to build those paths.
            if(myuilist.transform.Find("background"))
                UIEventManager.UnRegistClickEvent(UtilUnity.GetFullPath(myuilist.transform.Find("background")));
            if(myuilist.transform.Find("close"))
                UIEventManager.UnRegistClickEvent(UtilUnity.GetFullPath(myuilist.transform.Find("close")));

            GameObject.Destroy(myuilist);
            instance = null;
            myuilist = null;
        }

        if (doonRankActive && onRankActive != null)
        {
            onRankActive(true);
            // Nulling the callback after the call makes it fire at most once per Instance call.
            onRankActive = null;
        }

        instance = null;
    }

    public static void Hide()
    {
        if (myuilist)
        {
            myuilist.gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        // Both steps read the static myuilist, which Instance assigns before AddComponent triggers
        // this Awake.
        InitUI();
        RegistrationList();
    }

    void RegistrationList()
    {
        if (myuilist.transform.Find("background"))
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(myuilist.transform.Find("background")), background2_callback, null);
        if (myuilist.transform.Find("close"))
            UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(myuilist.transform.Find("close")), close_callback, null);
        // The scroll view's viewport renders from the scene object named Camera, so both objects
        // must exist when this runs.
        myuilist.transform.Find("ScrollViewCamera").gameObject.GetComponent<UIViewport>().sourceCamera = GameObject.Find("Camera").camera;
    }



    void background2_callback(object args)
    {
        // Clicking the background also reopens the main info view before the panel is cleared.
        ViewMgr.Instance.Open(ViewMgr.Old.MainInfo_JustOpen);
        Clear(true);
    }
    void close_callback(object args)
    {
        Clear(true);
    }

    IEnumerator YieldClear(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Clear(true);
    }

    void InitUI()
    {
        int level = RankInfo.GetLevelByJungong(Singleton<UserData>.Instance.Jungong);
        // The next rank is the current level + 1, e.g. level 3 shows the merit needed for 4 and
        // the reward of 4. At the highest rank the next rank is capped at that rank.
        int nextlevel = Mathf.Min(level + 1, RankInfo.GetMax());
        UtilUnity.FindChild(myuilist.transform, "curRank").GetComponent<UILabel>().text = RankInfo.GetNameByLevel(level);
        // Shows current merit against the merit needed for the next rank, for example 1200 / the
        // value for level 4 when the player is at level 3.
        UtilUnity.FindChild(myuilist.transform, "curRankExp").GetComponent<UILabel>().text = string.Format("{0} / {1}", Singleton<UserData>.Instance.Jungong, RankInfo.GetJunGong(nextlevel));
        UtilUnity.FindChild(myuilist.transform, "curRankExtra").GetComponent<UILabel>().text = string.Format("{0}%", RankInfo.GetExtraRewardByLevel(level));
        UtilUnity.FindChild(myuilist.transform, "nextRank").GetComponent<UILabel>().text = RankInfo.GetNameByLevel(nextlevel);
        UtilUnity.FindChild(myuilist.transform, "nextRankExtra").GetComponent<UILabel>().text = string.Format("{0}%", RankInfo.GetExtraRewardByLevel(nextlevel));

        int count = RankInfo.GetMax();
        StartCoroutine(CreateRankList(count));
    }

    IEnumerator CreateRankList(int count)
    {
        yield return new WaitForSeconds(0.5f);
    }

	public static Rank Instance(RankActiveDelegate cb)
	{
		if (instance == null)
		{
			myuilist = UIManager.InstantiateToParent(MAIN_UILIST_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "RankList").gameObject;
			instance = myuilist.AddComponent<Rank>();
		}

		// The callback is replaced on every call, even when the panel already exists.
		onRankActive = cb;
		return instance;
	}
}
