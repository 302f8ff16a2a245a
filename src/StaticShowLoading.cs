/*
 * Loads non-UI scene prefabs under the "StaticShow" GameObject. Init clones each prefab in
 * staticGOTab under that root and scales the root to 1.4. ShowStatic clones the main city or the
 * pve map on demand when activated, and destroys and forgets it when deactivated, so the next
 * activation loads a fresh copy. Each clone is reparented while keeping the local rotation and
 * position it had before, and Visibel shows or hides the whole root at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;

public class StaticShowLoading {
    // 静态场景加载 
    public static ComSceneMain MainScene = null;    // 主城场景根目录
    public static ComScene PveScene = null;         // pve地图

    public static Animation MainSceneAnimationObj = null;
    public static Transform BuildingParentDuringAnimation = null;

    private static GameObject staticRoot = null;
    /// <summary>
    /// The getter searches for the root by name whenever the cached value is null, so a destroyed
    /// root is found again if a new one exists. The setter can replace it directly.
    /// </summary>
    public static GameObject StaticRoot
    {
        get {
            if(staticRoot == null)
            {
                staticRoot = GameObject.Find("StaticShow");
            }
            return staticRoot;
        }
        set {
            staticRoot  = value;
        }
    }
    // 添加静态物体的键值表
    static Dictionary<string, string> staticGOTab = new Dictionary<string, string> {
        { "Static/BuildArea.prefab",        "BuildArea" },
        { "Static/OuterCityArea.prefab",   "OuterCityArea"}
    };

    /// <summary>
    /// Activating mainScene loads it only once but calls OpenInner and OpenOuter on every
    /// activation. Activating pveScene only loads the map. Deactivating either destroys it and sets
    /// its field to null.
    /// </summary>
    public static void ShowStatic(staticType type, bool active)
    {
        if(active)
        {
            switch(type)
            {
                case staticType.mainScene:
                    if(MainScene == null)
                    {
                        LoadMain();
                    }
                    MainScene.OpenInner();
                    MainScene.OpenOuter();
                    break;
                case staticType.pveScene:
                    if (PveScene == null)
                    {
                        LoadPveScene();
                    }
                    break;
            }
        }
        else 
        {
            switch(type)
            {
                case staticType.pveScene:
                    if(PveScene != null)
                    {
                        GameObjectUtil.DestroySelf(PveScene.gameObject);
                    }
                    PveScene = null;
                    break;
                case staticType.mainScene:
                    if(MainScene != null)
                    {
                        GameObjectUtil.DestroySelf(MainScene.gameObject);
                    }
                    MainScene = null;
                    break;
            }
        }
    }

    private static void LoadMain()
    {
        var go = AssetManager.GetAsset("Static/scene/zhucheng_01.prefab");
        var clone = GameObjectUtil.Clone(go as GameObject);
        clone.name = "MainScene";
        MainScene = clone.AddMissingComponent<ComSceneMain>();

        // 设置父节点 静态物体都不需要旋转
        Transform t = clone.transform;
        // Assigning Transform.parent keeps the world pose and changes the local values. Restoring
        // the saved local rotation and position makes the prefab's own values apply relative to
        // StaticRoot.
        Quaternion rota = t.localRotation;
        Vector3 loca = t.localPosition;
        t.parent = StaticRoot.transform;
        t.localRotation = rota;
        t.localPosition = loca;
        // A local scale of 1 leaves the clone at the root's own scale, 1.4 after Init.
        t.localScale = new Vector3(1, 1, 1);
    }
    // 加载副本地图
    private static void LoadPveScene()
    {
        var go = AssetManager.GetAsset("Static/scene/fubenditu01.prefab");
        var clone = GameObjectUtil.Clone(go as GameObject);
        PveScene = clone.AddMissingComponent<ComScene>();
        Transform t = clone.transform;
        Quaternion rota = t.localRotation;
        Vector3 loca = t.localPosition;
        t.parent = StaticRoot.transform;
        t.localRotation = rota;
        t.localPosition = loca;
        t.localScale = new Vector3(1, 1, 1);

        // The map is made active after parenting, whatever state the prefab was saved in.
        PveScene.gameObject.SetActive(true);
    }

    public static void Init()
    {
        foreach (var item in staticGOTab)
        {
            var path = item.Key;
            var name = item.Value;
            // 载入静态物体，并同时设置父节点
            var go = AssetManager.GetAsset(path);
            var clone = GameObjectUtil.Clone(go as GameObject);
            clone.name = name;
            // 设置父节点
            Transform t = clone.transform;
            Quaternion rota = t.localRotation;
            Vector3 loca = t.localPosition;
            t.parent = StaticRoot.transform;
            t.localRotation = rota;
            t.localPosition = loca;
        }
        // 设置根节点的缩放比例
        StaticRoot.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        UtilLog.LogNormal("Static Show Loading");
    }

    /// <summary>
    /// Runs only when MainSceneAnimationObj has been assigned; it crossfades to the
    /// "MainSceneAnimation" clip and calls MainSceneAnimation.StartAnimation.
    /// </summary>
    public static void PlayMainSceneAnimation()
    {
        if(MainSceneAnimationObj != null)
        {
            MainSceneAnimationObj.CrossFade("MainSceneAnimation");
            MainSceneAnimation.StartAnimation();
        }
    }

    public static void EndMainSceneAnimation()
    {
        
    }

    // 此场景进入副本时，需要将主城场景关闭
    public static void Visibel(bool visibel)
    {
        if(StaticRoot != null)
        {
            StaticRoot.SetActive(visibel);
        }
    }
}
