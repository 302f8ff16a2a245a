/*
 * Galaxy scene. Init queues ordered tasks on TaskManager and then starts them: pause any running
 * guide, show loading, build the scene under a lazily created Root, open a panel, end loading,
 * resume the guide. Building sets the galaxy camera, spawns background tiles, prefabs and
 * controllers, focuses the camera on a star, and registers a tap handler and a return-to-city
 * event. OnTap ray-casts and routes the first hit to a star, gift box or panel. CLear cancels
 * queued tasks, unregisters listeners, closes galaxy panels and destroys Root.
 */
using UnityEngine;
using System.Collections.Generic;
using Sword;
using System;

namespace Sword
{
public class SceneGalaxy : Singleton<SceneGalaxy>, IScene
{
    /// <summary>
    /// CurStarId is a one-shot target: goToStar focuses on it and openPanel resets it to null.
    /// DefaultStarId, when set, takes precedence, and CLear resets it.
    /// </summary>
    public string CurStarId;                // 当前显示星球界面
    public string DefaultStarId;            // 默认进入星球

    /// <summary>
    /// Reset to null on every tap that reaches the scene. Nothing in this class assigns it any
    /// other value.
    /// </summary>
    public GameObject TouchingGO;           // 碰撞线中碰撞的游戏物体

    public const string path = "Effect/A_New/";

	/// <summary>
	/// Backing field for Root. After CLear destroys it, Unity's overloaded == treats it as null, so
	/// the next access builds a fresh one.
	/// </summary>
	GameObject root;

    public SceneGalaxy ()
    {
    }

    public void Init()
    {
		//暂時关闭引导
		SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask (delegate {
			// Hides the guide while the scene builds. The last queued task shows it again under
			// the same condition.
			if(Singleton<GuideModel>.Instance.IsGuideRuning)
			{
				SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetActive(false);
			}
			StaticShowLoading.Visibel(false);
			showLoading();
		});
        // 创建Galaxy等游戏物体
        SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(init);
        // 打开界面
        SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(openPanel);
        // Tasks are queued in the order they must run, and none executes until StartTask is called
        // below.
        SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask(() =>
        {
            Loading.EndShow();
        });
		//暂時关闭引导
		SingletonMonoBehaviour<TaskManager>.Instance.AddCommonTask (delegate {
			if(Singleton<GuideModel>.Instance.IsGuideRuning)
			{
				SingletonMonoBehaviour<SwordGuideCtrl>.Instance.SetActive(true);
			}
		});
        // 开始初始化
        SingletonMonoBehaviour<TaskManager>.Instance.StartTask();
    }

    void showLoading()
    {
        Loading.BeginShow(Loading.LoadingType.None);
    }

    void init()
    {
        // Order matters: the camera mode is set before goToStar eases it to a star. Every builder
        // goes through Root, so the first one creates the Galaxy object.
        changeGamera();
        createBg();
        loadPrefab();
        loadStar();
        goToStar();
        createShade();
        loadGiftBox();
        loadBgStar();
        AddListener();
        DungeonModel.Instance.CurDungeon = null;
        AudioManager.PlayGalaxySceneBg();
    }

    public void CLear()
    {
        Main.SceneClear();
        // Resetting DefaultStarId makes a later visit fall back to CurStarId or the default
        // choice.
        DefaultStarId = null;
        Chat.CloseCallBack = null;

        StaticShowLoading.Visibel(true);
        SingletonMonoBehaviour<TaskManager>.Instance.Clear();
        removeListener();
        ViewMgr.Instance.Close<GalaxyPanel>();
        ViewMgr.Instance.Close<PvePanel>();
        ViewMgr.Instance.Close<GalaxyLogPanel>();
        ViewMgr.Instance.Close<GalaxyButtonPanel>();
        ViewMgr.Instance.Close<ChapterRewardPanel>();
        // Destroys the whole tree built by init, including the tiles, prefabs and controllers.
        // Unity completes Destroy at the end of the frame.
        UnityEngine.Object.Destroy(Root);
        AudioManager.Clear();
    }

    void loadPrefab()
    {
        GameObject prefab = (GameObject)AssetManager.GetAsset("Effect/A_New/Galaxy1.prefab", true, null);
        GameObject galaxy = GameObjectUtil.AddPrefabChildTo(Root, prefab);

        GameObject obj = GameObjectUtil.GetChild(galaxy, "xingxi");
        obj.AddComponent<XingxiC>();
    }

    // 移除prefab中的多余脚本
    void removeScript(GameObject obj)
    {
        // remove HighlightableObject
        HighlightableObject[] objs = obj.GetComponentsInChildren<HighlightableObject>(true);
        // DestroyImmediate removes each component before the method returns, rather than at the
        // end of the frame.
        foreach (HighlightableObject o in objs)
        {
            UnityEngine.Object.DestroyImmediate(o);
        }

        // recursive each child
        GameObject[] childs = GameObjectUtil.GetChilds(obj);
        foreach (GameObject child in childs)
        {
            removeScript(child);
        }
    }

    // 背景
    void createBg()
    {
        GameObject bgParent = GameObjectUtil.AddNewChildTo(Root, "Bg");

        GameObject bgGameObject = (GameObject)AssetManager.GetAsset("Effect/A_New/beijin.prefab", true, null);
        Transform bg = bgParent.transform;
        bg.localScale = new Vector3 (30, 30, 30);
        Vector2 bgRange = new Vector2(600, 600);        // 背景显示范围

        bg.localPosition = new Vector3(-5511f, -6738f, 7080f);
        int scale = 80;
        // Worked numbers: offset is 2.6 * 80 = 208 per axis, and ceil(600 / 208) = 3 on each axis.
        // That gives a 3x3 grid of tiles spaced 208 local units apart, each scaled 80, under a
        // parent scaled 30.
        Vector2 offset = new Vector2(2.6f, 2.6f) * scale;


        //背景值距离计数
        int xNum = Mathf.CeilToInt(bgRange.x / offset.x);
        int yNum = Mathf.CeilToInt(bgRange.y / offset.y);
        for (int x = 0; x < xNum; x++)
        {
            for (int y = 0; y < yNum; y++)
            {
                GameObject go = AssetManager.Clone(bgGameObject);
                go.transform.parent = bg;
                go.transform.localPosition = new Vector3(x * offset.x, 0, offset.y * y);
                go.transform.localScale = new Vector3(scale, scale, scale);
            }
        }

        // The rotation is applied to the parent after layout, so the whole tile grid turns
        // together.
        bg.localEulerAngles = new Vector3(0, 106f, -3f);
    }

    void loadStar()
    {
        GameObjectUtil.AddNewChildTo(Root, "starts").AddComponent<StarCtrC>();
    }

    void loadBgStar()
    {
        GameObject go = (GameObject)AssetManager.GetAsset("Effect/A_New/bj_xingxing_02.prefab", true, null);
        go = AssetManager.Clone(go);
        // Both background star effects are parented to Root, so CLear destroys them with it.
        go.transform.parent = Root.transform;

        go = (GameObject)AssetManager.GetAsset("Effect/A_New/bj_xingxing_01.prefab", true, null);
        go = AssetManager.Clone(go);
        go.transform.parent = Root.transform;
    }

    void loadGiftBox()
    {
        GameObjectUtil.AddNewChildTo(Root, "GiftBox").AddComponent<GiftBoxCtrC>();
    }

    void createShade()
    {
        GameObject mask = GameObjectUtil.AddNewChildTo(Root, "shader");
        // The shade sits on the FrontCamera layer, so only cameras that render that layer draw it.
        mask.layer = LayerMask.NameToLayer("FrontCamera");
        mask.AddComponent<ShadeCtrC>();
    }

    void goToStar()
    {
        // 从引导直接进入
        if (DefaultStarId != null)
        {
            MoveToStar(DefaultStarId);
            CurStarId = null;
            return;
        }

        string starId = CurStarId;
        // With no pending star, the target is the last opened chapter, unless an open PvP id has
        // no PvP info yet. For example, with open ids [7, 8] where only 7 has info, the target
        // becomes "8".
        if (string.IsNullOrEmpty(starId))
        {
            // 默认进入最后一次打开的关卡
            starId = DungeonModel.Instance.LastOpenChapter().Id.ToString();

            // 如果最后关卡是PVE则判断是否有未解锁的PVP，进入未解锁的PVP
            List<int> openedPvpIds = GalaxyModel.Instance.GetOpenPvpIds();
            foreach (var id in openedPvpIds)
            {
                if (GalaxyModel.Instance.GetPvpInfo(id.ToString()) == null)
                {
                    starId = id.ToString();
                    break;
                }
            }
        }

        MoveToStar(starId);
    }

    void openPanel()
    {
        // GalaxyPanel opens unless CurStarId names an id of 6 or less that has no PvE info. For
        // example, CurStarId "3" with no PvE info and an existing chapter 3 opens PvePanel for
        // that chapter; a missing chapter falls back to GalaxyPanel.
        if (DefaultStarId != null || CurStarId == null || Util.ToInt(CurStarId) > 6 || GalaxyModel.Instance.GetPveInfo(CurStarId) != null)
        {
            ViewMgr.Instance.Open<GalaxyPanel>();
        }
        else
        {
            DungeonChapterInfo chapter = DungeonModel.Instance.GetChapterById(Util.ToInt(CurStarId));
            if (chapter != null)
            {
                ViewMgr.Instance.Open<PvePanel>(chapter, "GalaxyPanel");
            }
            else
            {
                ViewMgr.Instance.Open<GalaxyPanel>();
            }
        }
        // CurStarId is consumed here, so the next Init uses the default choice unless it is set
        // again.
        CurStarId = null;
    }

    GameObject Root
    {
        get
        {
            // Built lazily under the active GameObject named Scene, with a UIPanel added.
            if (root == null)
            {
                root = GameObjectUtil.AddNewChildTo(GameObject.Find("Scene"), "Galaxy");
                root.AddComponent<UIPanel>();
            }
            return root;
        }
    }

    void exit(int n, object obj)
    {
        // Listeners are removed before switching. GoToScene then calls CLear, which removes them
        // again.
        removeListener();
        SceneManager.Instance.GoToScene(SceneType.MainCity);
    }

    void AddListener()
    {
        GlobalDispatcher.Instance.AddListener(GalaxyConst.GO_MAIN_SCENE, exit);

        // removeListener unregisters Tap with the same value 100, so the two values must stay
        // equal.
        FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 100, OnTap);
    }

    void removeListener()
    {
        GlobalDispatcher.Instance.RemoveListener(GalaxyConst.GO_MAIN_SCENE, exit);

        FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 100);
    }

    void changeGamera()
    {
        MainCamera.Instance.SetGalaxyCamera();
    }

    bool OnTap(object param)
    {
        // A tap on UI returns false and leaves the scene untouched. Every other tap returns true.
        if (UIManager.IsUITouched())
        {
            return false;
        }

        TouchingGO = null;
        ViewMgr.Instance.Close<GalaxyLogPanel>();
        ViewMgr.Instance.Close<GalaxyButtonPanel>();

        // param is a list whose element at index 1 is the screen position as a Vector2.
        List<object> listParams = (List<object>)param;
        Vector2 touchPosition = (Vector2)listParams[1];

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(touchPosition.x, touchPosition.y, 0f));
        RaycastHit[] hitInfos = Physics.RaycastAll(ray);
        // Only the first hit is examined: each match returns, and the trailing break ends the loop
        // otherwise.
        foreach (var hitInfo in hitInfos)
        {
            GameObject hitObject = hitInfo.collider.gameObject;
            string name = hitObject.name;

            if (name == "MainStar")
            {
                SceneManager.Instance.GoToScene(SceneType.MainCity);
                return true;
            }

            if (name == "openPvpList")
            {
                GalaxyController.ReqOpenNewPVPList();
                return true;
            }

            // The component checks search the hit object and its children in this order: PVE star,
            // PvP star, gift box.
            PVEC pveStar = hitObject.GetComponentInChildren<PVEC>();
            if (pveStar != null)
            {
                pveStar.Click();
                return true;
            }

            PVPC pvpStar = hitObject.GetComponentInChildren<PVPC>();
            if (pvpStar != null)
            {
                BuildingUtil.PlaySelectEffect(pvpStar.transform);
                pvpStar.Click();
                return true;
            }

            GiftBoxC giftBox = hitObject.GetComponentInChildren<GiftBoxC>();
            if (giftBox != null)
            {
                giftBox.Click();
                return true;
            }

            // A hit named btn is routed to the PVPPanelC found on that object or an ancestor.
            if (name == "btn")
            {
                PVPPanelC pvpPanel = hitObject.GetComponentInParent<PVPPanelC>();
                if (pvpPanel != null)
                {
                    pvpPanel.Click();
                    return true;
                }
            }

            break;
        }

        // Reached when nothing was hit or the first hit matched no handler. It notifies listeners
        // of a plain scene click.
        GlobalDispatcher.Instance.Dispatch(GalaxyConst.GALAXY_SCENE_CLICK);

        return true;
    }
	public void MoveToStar(string id="1",float duration=1)
	{
        MainCamera.Instance.EaseFocusAt(GalaxyConfig.GetStarPosition(Util.ToInt(id)), 1, new Vector2(0.5f, 0.5f), 1f);
    }

    /// <summary>
    /// Builds the hierarchy path Scene/Galaxy/starts/&lt;id&gt;, matching the starts child that
    /// loadStar creates under Root.
    /// </summary>
    public string GetStarFullName(string id)
    {
        return string.Format("Scene/Galaxy/starts/{0}", id);
    }
}
}
