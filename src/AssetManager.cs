using System;
using UnityEngine;
using Sword;
using StarCraft.Resource;

public class AssetManager
{
    /// <summary>
    /// Read when the cache is built, so it must be set before the first use of the cache to have
    /// any effect.
    /// </summary>
    public static ResourceStorageType storageType;
    static ResourceCache _cache;

    public static ResourceCache cache
    {
        get
        {
            // The cache is built once, on its first use.
            if (_cache == null)
            {
                _cache = new ResourceCache(storageType);
                _cache.Init();
            }
            return _cache;
        }
    }


    /// <summary>
    /// 通过asset地址来获取Prefab，如果有缓存则从缓存取出
    /// </summary>
    /// <param name="assetPath"></param>
    /// <returns></returns>
    public static UnityEngine.Object GetAsset(string assetPath, bool isGameResources = true, Type t = null)
    {
        if (t == null)
        {
            t = typeof(GameObject);
        }
        UnityEngine.Object ret = null;
        UtilLog.LogNormal("GetAsset " + assetPath);
        // Resources.Load takes the path without extension, so everything from the first dot on is
        // dropped; a folder name that contains a dot would be cut short too.
        ret = Resources.Load(assetPath.Split('.')[0], t);
        return ret;
    }

    public static GameObject GetPrefab(string assetPath, bool isGameResources = true)
    {
        return GetAsset(assetPath, isGameResources) as GameObject;
    }

    /// <summary>
    /// 克隆obj
    /// </summary>
    public static GameObject Clone(UnityEngine.Object prefab, Vector3 vec, Quaternion q)
    {

        GameObject go = GameObject.Instantiate(prefab, vec, q) as GameObject;

        // The clone gets a ComRef only if the cache knows a path for the source prefab.
        AddRefComponent(go, prefab);

        return go;

    }

    /// <summary>
    /// 克隆Prefab
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public static GameObject Clone(UnityEngine.Object prefab)
    {
        // A non-GameObject prefab becomes null here and Instantiate then fails.
        GameObject ret = Clone(prefab as GameObject);
        return ret;
    }

    /// <summary>
    /// 克隆Prefab
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public static GameObject Clone(GameObject prefab)
    {

        GameObject go = GameObject.Instantiate(prefab) as GameObject;

        AddRefComponent(go, prefab);

        return go;
    }

    public static GameObject Clone(string path)
    {

        // Returns null instead of throwing when the asset is missing.
        UnityEngine.Object source = AssetManager.GetAsset((string)path);

        if (source != null)
        {
            return AssetManager.Clone(source);
        }
        return null;

    }

    ///克隆字节
    public static AudioSource CloneAudio(AudioClip clip, string path)
    {
        string name = path;
        GameObject go = new GameObject(name);

        // The ComRef is set to the path even though the clip did not come through the cache
        // lookup.
        ComRef comr = go.AddComponent<ComRef>();
        comr.SetResource(path);

        AudioSource source = go.AddComponent<AudioSource>();

        source.clip = clip;

        return source;
    }



    /// <summary>
    /// 从缓存获取Asset
    /// </summary>
    /// <param name="path"></param>
    public static Resource GetCacheResource(string path)
    {
        return cache.GetCacheResouce(path);
    }


    /// <summary>
    /// 给 prefab 添加Resource的引用组件
    /// </summary>
    /// <param name="source"></param>
    public static void AddRefComponent(GameObject prefab,UnityEngine.Object source)
    {
        string path=cache.GetPath(source);
        if (!string.IsNullOrEmpty(path))
        {
            Resource go = cache.GetCacheResouce(path);
            // AddMissingComponent reuses an existing ComRef, so cloning a clone does not stack
            // references.
            ComRef comr =prefab.AddMissingComponent<ComRef>();
            comr.SetResource(path);
        }
    }

    /// <summary>
    /// 清理没有被使用的Asset，当退出场景的时候调用
    /// </summary>
    public static void ClearUnuseResouce()
    {
        // Should run on scene exit, after objects holding ComRefs are gone.
        cache.ClearUnuseResouce();
    }

}
