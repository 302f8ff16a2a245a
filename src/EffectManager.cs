/*
 * Spawns visual effects from prefabs whose paths and default durations come from EffectInfo, with
 * two kinds of lifetime. Play and PlayParticle clone a new object on each call and let a
 * TimeManager callback destroy it after the play time; the particle variants also scale every
 * child ParticleSystem's start size. Fight effects instead come from per-id pools of inactive
 * clones: the Init methods prewarm them, PlayFightEffect takes one and places it, and
 * OnRecycleEffect deactivates it and queues it again. OnRecycleEffect destroys the effect instead
 * once CleanFightEffects has emptied the pools or no fight is running.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    static EffectManager mInstance = null;
    void Awake()
    {
        mInstance = this;
    } 
    public static EffectManager GetInstance()
    {
        return mInstance;
    }
    //得到特效的原型
    public static GameObject GetEffectPrefab(string effectId)
    {
        string path = EffectInfo.GetPath(effectId);
        if(string.IsNullOrEmpty(path))
        {
            UtilLog.LogWarning("no effect path:" + effectId);
            return null;
        }
        return (GameObject)AssetManager.GetAsset(path);
    }
    static void OnDelEffect(System.Object param)
    {
        GameObject go = (GameObject)param;
        if (go == null)
        {
            return;
        }
        GameObject.DestroyImmediate(go);
    }
    //指定时长、位置、角度播放一个特效
    public static GameObject PlayWithTime(string effectId, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale, float playTime, bool dontDestroyWithParent = false)
    {
        UnityEngine.Object prefab = GetEffectPrefab(effectId);
        if (prefab == null)
        {
            UtilLog.LogNormal("no effect:" + effectId);
            return null;
        }
        // With a parent, the clone spawns at the parent's position and pos is ignored.
        GameObject go = (GameObject)AssetManager.Clone(prefab, parent == null ? pos : parent.position, rot);
        Transform goTr = go.transform;
        goTr.parent = parent;
        // Rotation and scale are applied after parenting, so they are relative to the parent.
        goTr.localRotation = rot;
        goTr.localScale = scale;
        // This check runs after cloning, so a negative time also destroys the new clone.
        if (playTime < 0)
        {
            UtilLog.LogError("bad play time of effect:" + effectId);
            UnityEngine.Object.Destroy(go);
            return null;
        }
        // Unity's parent setter keeps the world placement, so the effect stays where it was put
        // but is no longer destroyed along with the parent.
        if (dontDestroyWithParent)
            goTr.parent = null;
        TimeManager.RunAfterTime(playTime, OnDelEffect, go);
        return go;
    }
    public static GameObject PlayParticleWithTime(string effectId, Transform parent, Vector3 pos, Quaternion rot, float startSizeScale, float playTime, bool dontDestroyWithParent = false)
    {
        UnityEngine.Object prefab = GetEffectPrefab(effectId);
        if (prefab == null)
        {
            UtilLog.LogNormal("no effect:" + effectId);
            return null;
        }
        GameObject go = (GameObject)AssetManager.Clone(prefab, parent == null ? pos : parent.position, rot);
        Transform goTr = go.transform;
        goTr.parent = parent;
        goTr.localRotation = rot;
        goTr.localScale = Vector3.one;
        ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            // Applied to the clone only: a start size of 2 with a startSizeScale of 1.5 becomes 3.
            particles[i].startSize *= startSizeScale;
        }
        if (playTime < 0)
        {
            UtilLog.LogError("bad play time of effect:" + effectId);
            UnityEngine.Object.Destroy(go);
            return null;
        }
        if (dontDestroyWithParent)
            goTr.parent = null;
        TimeManager.RunAfterTime(playTime, OnDelEffect, go);
        return go;
    }

    //播放一个特效（特效的时间由资源时长setplaytime决定）
    public static GameObject Play(string effectId, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale, bool dontDistroyWithParent = false)
    {
        // Duration comes from EffectInfo. A negative value makes PlayWithTime log an error and
        // return null.
        float playTime = (float)EffectInfo.GetPlayTime(effectId);
        return PlayWithTime(effectId, parent, pos, rot, scale, playTime, dontDistroyWithParent);
    }
    public static GameObject PlayParticle(string effectId, Transform parent, Vector3 pos, Quaternion rot, float startSizeScale, bool dontDistroyWithParent = false)
    {
        float playTime = (float)EffectInfo.GetPlayTime(effectId);
        return PlayParticleWithTime(effectId, parent, pos, rot, startSizeScale, playTime, dontDistroyWithParent);
    }
    /// <summary>
    /// Cap used by AddFightEffectCache when prewarming one effect id.
    /// </summary>
    static int maxEffects = 20;
    static Dictionary<string, Queue<Transform>> fightEffectCache = new Dictionary<string, Queue<Transform>>(); 

    public static void InitFightEffectsForBuilding(string buildType)
    { 
        string typeLevelId = UtilString.GetIdFromTypeLevel(buildType, 1);
        string shotId = FightBuildingDataInfo.GetShotEffectId(typeLevelId); 
        AddFightEffectCache(shotId);

        // Building deaths use one fixed effect id for every building type.
        string dieId = "e003"; 
        AddFightEffectCache(dieId);

        string hitId = HitDataInfo.GetHitEffectId(buildType);
        AddFightEffectCache(hitId);
    }

    public static void InitFightEffectsForSoldier(string soldierType)
    { 
        string typeLevelId = UtilString.GetIdFromTypeLevel(soldierType, 1);
        string shotId = ArmyNatureInfo.GetShotEffectId(typeLevelId); 
        AddFightEffectCache(shotId);
        string dieId = ArmyNatureInfo.GetString(typeLevelId, "DieEffect");
        AddFightEffectCache(dieId);

        string hitId = HitDataInfo.GetHitEffectId(soldierType);
        AddFightEffectCache(hitId);
    }

    public static void CleanFightEffects()
    { 
        foreach(KeyValuePair<string, Queue<Transform>> kv in fightEffectCache)
        {
            foreach(Transform tr in kv.Value)
            {
                if (tr != null)
                {
                    GameObject.Destroy(tr.gameObject);
                }
            }
            kv.Value.Clear();
        } 
        fightEffectCache.Clear();
        fightEffectCache = new Dictionary<string, Queue<Transform>>();
    }

    public static void PlayFightEffect(string effectId, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale, bool dontDistroyWithParent = false) 
    {  
        float playTime = (float)EffectInfo.GetPlayTime(effectId); 
        PlayFightEffectWithTime(effectId, parent, pos, rot, scale, playTime, dontDistroyWithParent);
    }

    /// <summary>
    /// The queue is created when needed and topped up by one clone when it is empty.
    /// </summary>
    static void PlayFightEffectWithTime(string effectId, Transform parent, Vector3 pos, Quaternion rot, Vector3 scale, float playTime, bool dontDestroyWithParent = false)
    {
        if (!fightEffectCache.ContainsKey(effectId))
        {
            fightEffectCache.Add(effectId, new Queue<Transform>());
        }
        if (fightEffectCache[effectId].Count == 0)
        {
            AddSingleFightEffectCache(effectId);
        }
        // Returning here leaves any clone created above in the pool.
        if (playTime < 0)
        {
            return;
        }
        Transform tr = fightEffectCache[effectId].Dequeue();
        // The effect is placed as a child of the parent to resolve its rotation and scale, then
        // detached at its world placement before it is shown.
        tr.position = parent == null ? pos : parent.position;
        tr.parent = parent;
        tr.localRotation = rot;
        tr.localScale = scale;
        tr.parent = null;
        tr.gameObject.SetActive(true);
        float time = playTime;
        ScheduleCallback callback = OnRecycleEffect;
        // Pooled clones are not renamed to their id, so the id is passed along with the transform
        // for OnRecycleEffect.
        ArrayList userdata = new ArrayList();
        userdata.Add(tr);
        userdata.Add(effectId);
        TimeManager.RunAfterTime(time, callback, userdata);
    }

    /// <summary>
    /// Deactivates the effect, then requeues it under the passed id. It is destroyed instead when
    /// the pools have been cleaned or no FightCtrl instance exists.
    /// </summary>
    static void OnRecycleEffect(System.Object param)
    {
        Transform tr = (Transform)((ArrayList)param)[0];
        string effect = ((ArrayList)param)[1].ToString();
        tr.gameObject.SetActive(false);
        if (fightEffectCache.Count == 0 
            || !fightEffectCache.ContainsKey(effect)
            || FightCtrl.instance == null)
        {
            GameObject.Destroy(tr.gameObject);
            return;
        }
        fightEffectCache[effect].Enqueue(tr);
    }

    /// <summary>
    /// Adds one clone per call while the id holds fewer than maxEffects. Empty ids are ignored.
    /// </summary>
    static void AddFightEffectCache(string effectId)
    {
        if (!string.IsNullOrEmpty(effectId))
        {
            if (!fightEffectCache.ContainsKey(effectId))
            {
                fightEffectCache.Add(effectId, new Queue<Transform>());
            }
            if (fightEffectCache.ContainsKey(effectId) && fightEffectCache[effectId].Count < maxEffects)
            {
                AddSingleFightEffectCache(effectId);
            }
        }
    }

    /// <summary>
    /// The clone is parked inactive at (-1000, -1000, -1000) with no parent, and waits there until
    /// PlayFightEffectWithTime places it.
    /// </summary>
    static void AddSingleFightEffectCache(string effectId)
    {
        UnityEngine.Object p = GetEffectPrefab(effectId);
        if (p == null)
        {
            UtilLog.LogWarning(string.Format("{0} - {1}", effectId, EffectInfo.GetPath(effectId)));
        }
        GameObject obj = (GameObject)AssetManager.Clone(p, new Vector3(-1000f, -1000f, -1000f), Quaternion.identity);
        obj.SetActive(false);
        fightEffectCache[effectId].Enqueue(obj.transform);    
    }
}
