/*
 * Pools bullet objects per prefab path under a "Bullet" object that is created on first use
 * beneath "Scene". Each pooled bullet is an inactive clone parked at (-1000, -1000, -1000) and
 * named after its path. InitFightBullets prewarms a path, PopBullet hands out a bullet and clones
 * a new one when the queue is empty, and RecycleBullet deactivates a returned bullet and queues it
 * again. RecycleBullet destroys the bullet instead once CleanFightBullets has emptied the pool or
 * no fight is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BulletManager
{
    /// <summary>
    /// Number of clones each InitFightBullets call adds for a path.
    /// </summary>
    static int maxBulletPerUnit = 3;
    static Dictionary<string, Queue<Transform>> fightBulletCache = new Dictionary<string, Queue<Transform>>();
    private static GameObject root = null;
    public static void InitFightBullets(string bulletPath)
    {
        if (string.IsNullOrEmpty(bulletPath))
        {
            return;
        }
        if (!fightBulletCache.ContainsKey(bulletPath))
        {
            fightBulletCache.Add(bulletPath, new Queue<Transform>());
        }
        // There is no upper limit, so calling this twice for the same path leaves six bullets
        // queued.
        for (int i = 0; i < maxBulletPerUnit; i++)
        {
            EnqueueSingleBullet(bulletPath);
        }
    }
    public static void CleanFightBullets()
    { 
        foreach (KeyValuePair<string, Queue<Transform>> kv in fightBulletCache)
        {
            foreach (Transform bullet in kv.Value)
            {
                if (bullet != null)
                {
                    GameObject.Destroy(bullet.gameObject);
                }
            }
            kv.Value.Clear();
        } 
        fightBulletCache.Clear();
        fightBulletCache = new Dictionary<string, Queue<Transform>>();
    }

    /// <summary>
    /// The bullet is returned as it was stored: inactive and parked at the far-off spawn point.
    /// </summary>
    public static Transform PopBullet(string path)
    { 
        if (!fightBulletCache.ContainsKey(path))
        {
            fightBulletCache.Add(path, new Queue<Transform>());
        }
        if (fightBulletCache[path].Count == 0)
        {
            EnqueueSingleBullet(path);
        }
        return fightBulletCache[path].Dequeue(); 
    }

    /// <summary>
    /// tr.name must be the bullet's path. EnqueueSingleBullet names each clone that way, so the
    /// bullet goes back to the queue it came from.
    /// </summary>
    public static void RecycleBullet(Transform tr)
    {
        tr.gameObject.SetActive(false);
        if (fightBulletCache.Count == 0 
            || !fightBulletCache.ContainsKey(tr.name)
            || FightCtrl.instance==null)
        {
            GameObject.Destroy(tr.gameObject);
            return;
        }
        fightBulletCache[tr.name].Enqueue(tr); 
    }

    /// <summary>
    /// Lazily creates the "Bullet" parent, which requires a "Scene" object to exist.
    /// </summary>
    static void EnqueueSingleBullet(string bulletPath)
    { 
        if(root == null)
        {
            root = new GameObject();
            root.name = "Bullet";
            root.transform.parent = GameObject.Find("Scene").transform;
        }
        UnityEngine.Object p = AssetManager.GetAsset("Bullets/" + bulletPath);
        if(p==null)
        {
            UtilLog.LogWarning(string.Format("{0}", bulletPath));
        }
        GameObject obj = (GameObject)AssetManager.Clone(p, new Vector3(-1000f, -1000f, -1000f), Quaternion.identity);  
        // The path is used as the name, which RecycleBullet later uses as the lookup key.
        obj.name = bulletPath;
        obj.SetActive(false);
        obj.transform.parent = root.transform;
        fightBulletCache[bulletPath].Enqueue(obj.transform);
    }
}
