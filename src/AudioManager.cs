/*
 * Plays game sounds as children of a shared "Audio" object under the scene's "Scene" object, using
 * two global volume channels, background and effect, that are loaded from and saved to
 * ClientStore. One-shot, timed and looping sounds are cloned on each call, and the one-shot and
 * timed ones are destroyed later by TimeManager callbacks. QueueOnce stops the previous queued cue
 * before starting a new one and ignores an id that is still waiting. Fight sounds come from per-id
 * pools of stopped AudioSources that PlayFightAudio takes from and OnRecycleAudio returns to after
 * the clip length. Awake must run before volume changes, stops or clears take effect, since it
 * sets the instance those methods check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    //多个音频可以独立播放（考虑到游戏中目前的一些需求）
    //游戏音效调整存储和调整机制应对需求

    static AudioSource currentPlayingAudio;
    /// <summary>
    /// Parent of every cloned sound; being static, it is created by the first Awake and reused by
    /// later instances.
    /// </summary>
    static GameObject root; 
    void Awake()
    {
        m_instance = this;
        // Requires an object named "Scene" in the loaded scene, because the new root is parented
        // under it.
        if(root == null)
        {
            root = new GameObject();
            root.name = "Audio";
            root.transform.parent =  GameObject.Find("Scene").transform;
        }
    }
    void Start()
    {
        bgVolume = ClientStore.GetBgAudioVolume();
        effectVolume = ClientStore.GetEffectAudioVolume();
        // Any positive stored volume becomes 1, so each channel works as on or off: a stored 0.4
        // becomes 1, while a stored 0 stays 0.
        if (bgVolume > 0)
        {
            bgVolume = 1;
        }
        if (effectVolume > 0)
        {
            effectVolume = 1;
        }
        // Applies the loaded effect setting to NGUI's own UI sounds.
        refreshNguiEffect();
    }

    // 刷新NGUI效果
    static void refreshNguiEffect()
    {
        // NGUI sounds follow the effect channel and are on whenever effectVolume is above zero.
        NGUITools.IsOpen = effectVolume > 0;
    }
    //背景声音
    public static float bgVolume = 1;
    //效果声音
    public static float effectVolume = 1;

    /// <summary>
    /// Takes effect on sounds already created, but is only persisted when SaveAudioVolume is
    /// called.
    /// </summary>
    public static void SetBgAudioVolume(float val)
    {
        bgVolume = val;
        RefreshAudioVolume();
    }

    public static void SetEffectAudioVolume(float val)
    {
        effectVolume = val;
        RefreshAudioVolume();
        refreshNguiEffect();
    }

    //修改播放过的声音的音量
    static void RefreshAudioVolume()
    {
        // Before Awake has run there is no instance, so nothing is updated.
        if (m_instance == null)
        {
            return;
        }
        //更改缓存过的曲目音量
        foreach (Transform tr in m_instance.transform)
        {
            AudioSource audio = tr.GetComponent<AudioSource>();
            audio.volume = IsBgAudio(tr.name)? bgVolume : effectVolume;
        }

        //更改播放过的声音音量
        foreach (Transform tr in root.transform)
        {
            // A source whose name appears in bgAudioIds uses the background volume, and every
            // other source uses the effect volume.
            float volume = IsBgAudio(tr.name) ? bgVolume : effectVolume;

            AudioSource audio = tr.GetComponent<AudioSource>();
            audio.volume = IsBgAudio(tr.name)? bgVolume : effectVolume;
            // A channel at zero stops its sources; otherwise a stopped looping source starts
            // playing again.
            if (audio != null && volume <= 0)
            {
                audio.Stop();
            }
            else if (!audio.isPlaying && audio.loop)
            {
                audio.Play();
            }

        }
    }

    /// <summary>
    /// Exact, case-sensitive comparison with the entries of bgAudioIds. Queued and pooled sounds
    /// are renamed to their plain id, so they never match and always count as effects.
    /// </summary>
    static bool IsBgAudio(string audioId)
    {
        for (int i = 0; i < bgAudioIds.Length; i++)
        {
            var cur = bgAudioIds[i];
            if (audioId == cur)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Writes both channels to ClientStore, which Start reads back on the next run.
    /// </summary>
    public static void SaveAudioVolume()
    {
        ClientStore.SetBgAudioVolume(bgVolume);
        ClientStore.SetEffectAudioVolume(effectVolume);
    }

    static AudioManager m_instance = null;

    public static AudioManager GetInstance()
    {
        return m_instance;
    }

    static string singleBuildingAudioId = string.Empty;
    static List<string> queueAudioList = new List<string>();
    /// <summary>
    /// Prefixes the relative path from AudioInfo with "Audio/", so a relative path such as
    /// "bg/login.ogg" becomes "Audio/bg/login.ogg".
    /// </summary>
    public static string GetPath(string audioId)
    { 
        string rel = AudioInfo.GetAudioPath(audioId);

        rel = "Audio/" + rel;
        return rel;
    }

    /// <summary>
    /// Returns null when the asset is missing or is not an AudioClip, because the as-cast yields
    /// null.
    /// </summary>
    public static AudioClip GetAudioClip(string audioId)
    {
        UnityEngine.Object obj = AssetManager.GetAsset(AudioManager.GetPath(audioId));
        AudioClip clip = obj as AudioClip;
        return clip;
    }

    /// <summary>
    /// Parents each clone under root, which is where RefreshAudioVolume, StopAudioById and Clear
    /// look for sounds.
    /// </summary>
    static AudioSource CreateAudio2D(AudioClip clip, string audioId)
    {
        string path = AudioManager.GetPath(audioId);
        AudioSource audio = AssetManager.CloneAudio(clip, path);
        audio.transform.parent = root.transform;
        return audio;
    }

    /// <summary>
    /// TimeManager callback. The null check covers objects already destroyed by Clear or
    /// StopAudioById, since Unity's == reports destroyed objects as null.
    /// </summary>
    static void OnDelAudio(System.Object param)
    {
        GameObject go = (GameObject)param;
        if (go == null)
        {
            return;
        }
        GameObject.DestroyImmediate(go);
    }

    static void AddToPlayingTable(string audioId, AudioSource a)
    {

    }

    static void DelFromPlayingTable(string audioId, AudioSource a)
    {

    }

    //开始播放一次性的声音（播放完就自动删除）
    public static AudioSource PlayOnce(string audioId)
    {
        AudioClip clip = GetAudioClip(audioId);
        if (clip == null)
        {
            UtilLog.LogSpecial("no audioclip of id:" + audioId);
            return null;
        }
        AudioSource audio = AudioManager.CreateAudio2D(clip, audioId);
        audio.clip = clip;
        audio.loop = false;
        audio.volume = AudioManager.effectVolume;
        audio.Play();
        float time = clip.length;
        TimeManager.RunAfterTime(time, OnDelAudio, audio.gameObject);

        return audio;
    }

    static AudioSource currentPlayingArmyAudio = null;
    public static void QueueOnce(string audioId)
    {
        // An id stays in queueAudioList until OnDelQueueAudio runs one clip length later, so
        // asking for it again while it plays does nothing.
        if (queueAudioList.Contains(audioId))
        {
            return;
        }
        queueAudioList.Add(audioId);
        // Unity's bool conversion is false for a destroyed source, so a cue that was already
        // deleted is not stopped.
        if (currentPlayingAudio)
        {
            currentPlayingAudio.Stop();
        }
        AudioClip clip = GetAudioClip(audioId);
        if (clip == null)
        {
            UtilLog.LogError("no audioclip of id:" + audioId);
            return;
        }
        AudioSource audio = AudioManager.CreateAudio2D(clip, audioId);
        // Renamed to its id so that OnDelQueueAudio can remove the matching entry from
        // queueAudioList by name.
        audio.name = audioId;
        audio.clip = clip;
        audio.loop = false;
        audio.volume = AudioManager.effectVolume;
        audio.Play();
        float time = clip.length;
        TimeManager.RunAfterTime(time, OnDelQueueAudio, audio.gameObject);
        currentPlayingAudio = audio;
    }


    static void OnDelQueueAudio(System.Object param)
    {
        GameObject go = (GameObject)param;
        if (go != null)
        {
            queueAudioList.Remove(go.name);
            GameObject.DestroyImmediate(go);
        }
    }

    /// <summary>
    /// Last SelectArmy.SelectVersion for which an order voice was started; -1 means none yet.
    /// </summary>
    static int previousArmySelectVertion = -1;
    /// <summary>
    /// Minimum gap in seconds between any two sounds played through PlayOnceLimited, whatever their
    /// ids.
    /// </summary>
    static float MIN_ANY_ONE_SHOT_INTERVAL = 0.04f;
    static float anyOneShotLastPlayTime = 0f;

    /// <summary>
    /// Real time at which each id last played through PlayOnceLimited.
    /// </summary>
    static Dictionary<string, float> onceAudioLastPlayMap = new Dictionary<string, float>();

    // 如果没有记录使用0，以保证这个声音能够首次播放
    static float GetOnceAudioLastPlayTime(string audioId)
    {
        float time = 0;
        onceAudioLastPlayMap.TryGetValue(audioId, out time);
        return time;
    }

    static float GetMinOnceAudioInterval()
    {
        return 0.3f;
    }

    // 播放只播放一次音效. 音效播放时间不会因为重复调用而出现音效重叠播放、过多音效播放. (后边调用播放的可能被屏蔽)
    public static void PlayOnceLimited(string audioId)
    {
        // Real time since startup is used, so the spacing does not change with Time.timeScale.
        float currentTime = Time.realtimeSinceStartup;

        float audioTime = GetOnceAudioLastPlayTime(audioId);

        // With the 0.3 s gap, an id last played at 10.0 is refused at 10.25 and allowed from just
        // after 10.3.
        if (audioTime + GetMinOnceAudioInterval() >= currentTime)
        {
            return;
        }

        // The global 0.04 s gap also refuses a different id: after any sound at 10.31, a call at
        // 10.33 is dropped.
        if (anyOneShotLastPlayTime + MIN_ANY_ONE_SHOT_INTERVAL >= currentTime)
        {
            return;
        }

        // Times are recorded only when the sound actually plays, so refused calls do not push the
        // next allowed time further out.
        onceAudioLastPlayMap[audioId] = currentTime;
        anyOneShotLastPlayTime = currentTime;
        PlayOnce(audioId);
    }
    //开始播放一段时间的声音（播放结束后自动删除）
    public static AudioSource PlayWithTime(string audioId, float playTime)
    {
        AudioClip clip = GetAudioClip(audioId);
        AudioSource audio = AudioManager.CreateAudio2D(clip, audioId);
        audio.clip = clip;
        audio.loop = true;
        audio.volume = AudioManager.effectVolume;
        audio.Play();
        TimeManager.RunAfterTime(playTime, OnDelAudio, audio.gameObject);
        return audio;
    }

    /// <summary>
    /// Names that RefreshAudioVolume treats as background music when it compares them with sound
    /// object names.
    /// </summary>
    static string[] bgAudioIds = {
        "Audio/bg/info_city.ogg",
        "Audio/bg/login.ogg",
        "Audio/bg/other_city.ogg"
    };
    /// <summary>
    /// Id of the music last started by PlayForever; the scene music methods compare against it, and
    /// Clear resets it.
    /// </summary>
    static string curBg = string.Empty;

    //开始播放一个永久的声音
    public static AudioSource PlayForever(string audioId)
    {
        // Looping music gets no deletion timer and lasts until Clear or StopAudioById removes it.
        curBg = audioId;
        AudioClip clip = GetAudioClip(audioId);
        AudioSource audio = AudioManager.CreateAudio2D(clip, audioId);
        audio.clip = clip;
        audio.loop = true;
        audio.volume = AudioManager.bgVolume;
        audio.Play();
        return audio;
    }

    //按照一个id停止播放
    public static void StopAudioById(string audioId)
    {
        if (m_instance == null)
        {
            return;
        }
        List<Transform> trList = new List<Transform>();
        // Children of the manager object match when their name equals the id itself.
        foreach (Transform tr in m_instance.transform)
        {
            if (audioId == tr.name)
            {
                trList.Add(tr);
            }
        }
        if (root != null)
        {
            foreach (Transform tr in root.transform)
            {
                // Sounds under the root are named after their path, not their id.
                if (AudioManager.GetPath(audioId) == tr.name)
                {
                    trList.Add(tr);
                }
            }
        }
        foreach (Transform tr in trList)
        {
            GameObject.Destroy(tr.gameObject);
        }
    }

    /// <summary>
    /// Cap used by AddFightAudioCache when prewarming the stopped sources for one fight sound id.
    /// </summary>
    static int maxAudios = 5;
    static Dictionary<string, Queue<AudioSource>> fightAudioCache = new Dictionary<string, Queue<AudioSource>>();
    /// <summary>
    /// Schedule ids of pending fight-sound recycles, kept so that Clear can cancel them.
    /// </summary>
    static List<int> timers = new List<int>();
    //清除所有声音（比如用于切换场景时）
    public static void Clear()
    {
        // Reset before the instance check, so a later scene music call will start its track even
        // if nothing else could be cleared.
        curBg = string.Empty;
        if (m_instance == null)
        {
            return;
        }
        // Cancels pending recycles so OnRecycleAudio does not run for sources destroyed below.
        for (var i = 0; i < timers.Count; i++)
        {
            TimeManager.RemoveSchedule(timers[i]);
        }
        timers.Clear();
        queueAudioList.Clear();

        foreach (Transform tr in m_instance.transform)
        {
            GameObject.Destroy(tr.gameObject);
        }

        if (root != null)
        {
            foreach (Transform tr in root.transform)
            {
                GameObject.Destroy(tr.gameObject);
            }
        }

        // The pooled sources were children of root and are destroyed in the loop above, so only
        // the lookup is emptied here.
        fightAudioCache.Clear();
    }
    //点击一级页签按钮
    public static void PlayFirstLevelBtnAudio()
    {
        PlayOnce("m151");
    }
    //点击二级页签按钮
    public static void PlaySecondLevelBtnAudio()
    {
        PlayOnce("m152");
    }
    //操作某个建筑时播放建筑的声音（只相应一次，不打扰背景没有连续）
    public static void PlaySingleBuilding(string audioId)
    {
        PlayOnce(audioId);
        singleBuildingAudioId = audioId;
    }
    public static void PlaySingleAndStopForwardBuilding(string audioId)
    {
        StopSingleBuilding();
        PlaySingleBuilding(audioId);
    }
    //停止单一建筑音乐
    public static void StopSingleBuilding()
    {
        if(!string.IsNullOrEmpty(singleBuildingAudioId))
        {
            StopAudioById(singleBuildingAudioId);
            singleBuildingAudioId = string.Empty;
        }
    }

    public static  void PlaySelectBuilding(string buildingId)
    {
        StopSingleBuilding();
        string audioId = BuildingInfo.GetClickAudioId(buildingId);
        PlaySingleBuilding(audioId);
    }

    public static void PlayMoveBuilding(string buildingId)
    {
        StopSingleBuilding();
        PlaySingleBuilding("m148");
    }

    //播放背景音乐
    public static void PlayLoginBg()
    {
        // Calling this while "m144" is already current does nothing, so the login music is not
        // restarted. Otherwise every sound is cleared first.
        if(curBg.Equals("m144"))
        {
            return;
        }
        AudioManager.Clear();
        AudioManager.PlayForever("m144");
    }

    public static void PlayMainSceneBg()
    {
        if(curBg.Equals("m143"))
        {
            return;
        }
        AudioManager.Clear();
        AudioManager.PlayForever("m143");
    }

    public static void PlayGalaxySceneBg()
    {
        if(curBg.Equals("m305"))
        {
            return;
        }
        AudioManager.Clear();
        AudioManager.PlayForever("m305");
    }

    public static void PlayFightSceneBg(string audioId = "")
    {
        // && binds tighter than ||, so this returns when the default track "m145" is current,
        // whatever audioId is given, or when the requested id is already current.
        if (curBg.Equals("m145") || !string.IsNullOrEmpty(audioId) && curBg.Equals(audioId)) {
            return;
        }
        AudioManager.Clear();

        if (audioId.Length > 0) {
            AudioManager.PlayForever(audioId);
        } else {
            AudioManager.PlayForever("m145");
        }

    }

    public static void PlayVisitSceneBg()
    {
        // There is no current-track check, so each call clears all sounds and restarts this track.
        AudioManager.Clear();
        
        AudioManager.PlayForever("m185");
    }
    //一系列的建筑操作时的音乐

    /// <summary>
    /// 播放进入/退出养母室的生态变化音乐
    /// </summary>
    public static void PlayRollInAudio()
    {
        QueueOnce("m165");
    }

    public static void PlayRollInEndAudio()
    {
        QueueOnce("m166");
    }

    public static void PlayRollOutAudio()
    {
        QueueOnce("m167");
    }
    //播放警告音乐
    public static void PlayWarningAudio()
    {
        QueueOnce("m155");
    }
    //提示各种条件的音乐
    public static void PlayLessMineralAudio()
    {
        QueueOnce("m158");
    }
    public static void PlayLessGasAudio()
    {
        QueueOnce("m159");
    }
    public static void PalyLessDarkMatterAudio()
    {
        QueueOnce("m157");
    }
    /// <summary>
    /// 提示人口不足
    /// </summary>
    public static void PlayLessPopulationAudio()
    {
        QueueOnce("m161");
    }
    public static void PlayCannotReachAudio()
    {
        QueueOnce("m154");
    }
    public static void PlayCancelCreateAudio()
    {
        QueueOnce("m160");
    }
    /// <summary>
    /// 研究完成和解锁完成音乐
    /// </summary>
    public static void PlayRearchOrUnlockFinishAudio()
    {
        QueueOnce("m168");
    }
    /// <summary>
    /// 有新的战斗邮件音乐
    /// </summary>
    public static void PlayNewFightEmailAudio()
    {
        PlayOnce("m153");
    }
    /// <summary>
    /// 兵种生产完成音乐
    /// </summary>
    public static void PlaySoldierTrainFinishAudio(string soldierType)
    {
        string audioid = SoldierBuildInfo.GetFinishTrainAudio(soldierType);
        QueueOnce(audioid);
    }
    /// <summary>
    /// 打字音
    /// </summary>
    public static void PlayTypeWriter()
    {
        PlayOnce("m186");
    }
    /// <summary>
    /// 播放玩家选定军队时的音乐
    /// </summary>
    public static void PlayArmyOrderAudio(Soldier soldier)
    {
        // Nothing plays for a missing soldier or one with no order voices.
        if (soldier == null || soldier.OrderAudios.Count == 0)
            return;
        // Picks one of the soldier's order voices at random; the upper bound of Range is exclusive
        // for ints.
        int index = UnityEngine.Random.Range(0, soldier.OrderAudios.Count);
        string audioid = soldier.OrderAudios[index];

        // A new selection version stops the previous order voice and plays the new one at once.
        if (previousArmySelectVertion != SelectArmy.SelectVersion)//对同一种军队重复点击先中断当前音频再重新播放一次
        {
            previousArmySelectVertion = SelectArmy.SelectVersion;
            if (currentPlayingArmyAudio != null)
            {
                currentPlayingArmyAudio.Stop();
            }
            currentPlayingArmyAudio = AudioManager.PlayOnce(audioid);
        }
        else
        {
            // Within the same selection, a new voice starts only after the last one is gone.
            // PlayOnce destroys it after its clip length, and Unity then reports it as null.
            if (currentPlayingArmyAudio != null)
            {
                return;
            }
            currentPlayingArmyAudio = AudioManager.PlayOnce(audioid);
        }
    }
    
    /// <summary>
    /// Adds one stopped source per call, as long as that id holds fewer than maxAudios. Five calls
    /// fill the pool, and a sixth call does nothing.
    /// </summary>
    static void AddFightAudioCache(string audioId)
    {
        if (!string.IsNullOrEmpty(audioId))
        {
            if (!fightAudioCache.ContainsKey(audioId))
            {
                fightAudioCache.Add(audioId, new Queue<AudioSource>());
            }
            if (fightAudioCache.ContainsKey(audioId) && fightAudioCache[audioId].Count < maxAudios)
            {
                AddSingleFightAudioCache(audioId);
            }
        }
    }
     
    /// <summary>
    /// Each pooled source is named after its id, and OnRecycleAudio uses that name to find its
    /// queue.
    /// </summary>
    static void AddSingleFightAudioCache(string audioId)
    {
        if (string.IsNullOrEmpty(audioId))
        {
            return;
        }
        AudioClip clip = GetAudioClip(audioId);
        if (clip == null)
        {
            UtilLog.LogError("no audioclip of id:" + audioId);
            return;
        }

        AudioSource audio = AudioManager.CreateAudio2D(clip, audioId);
        audio.name = audioId;
        audio.clip = clip;
        audio.loop = false;
        audio.volume = AudioManager.effectVolume;
        audio.Stop();
        fightAudioCache[audioId].Enqueue(audio); 
    }

    /// <summary>
    /// Sound ids are read for level 1 of the soldier type only.
    /// </summary>
    public static void InitFightAudioForSoldier(string soldierType)
    {
        string typeLevelId = UtilString.GetIdFromTypeLevel(soldierType, 1);
        string shotId = ArmyNatureInfo.GetShotAudioId(typeLevelId);
        AddFightAudioCache(shotId);

        string dieId = ArmyNatureInfo.GetString(typeLevelId, "DieAudio");
        AddFightAudioCache(dieId);
    }

    public static void InitFightAudioForBuilding(string buildType)
    {
        string typeLevelId = UtilString.GetIdFromTypeLevel(buildType, 1);
        string shotid = FightBuildingDataInfo.GetString(typeLevelId, "ShotAudio");
        AddFightAudioCache(shotid);

        string hitid = FightBuildingDataInfo.GetHitAudio(typeLevelId);
        AddFightAudioCache(hitid);

        string dieid = FightBuildingDataInfo.GetString(typeLevelId, "DamageAudio");
        AddFightAudioCache(dieid); 
    }

    /// <summary>
    /// The pool grows on demand: an empty queue gets one new source first. If the clip is missing,
    /// the queue stays empty and nothing plays.
    /// </summary>
    public static void PlayFightAudio(string audioId)
    {
        if (string.IsNullOrEmpty(audioId))
        {
            return;
        } 
        if (!fightAudioCache.ContainsKey(audioId))
        {
            fightAudioCache.Add(audioId, new Queue<AudioSource>());
        }
        if (fightAudioCache[audioId].Count == 0)
        {
            AddSingleFightAudioCache(audioId);
        }
        if (fightAudioCache[audioId].Count > 0)
        {
            AudioSource audio = fightAudioCache[audioId].Dequeue();

            audio.Play();
            float time = audio.clip.length;
            // The source goes back to its pool after one clip length.
            int scheduleId = TimeManager.RunAfterTime(time, OnRecycleAudio, audio);
            timers.Add(scheduleId); 
        } 
    }

    /// <summary>
    /// Destroys only the idle sources still in the queues. Sources that are playing are destroyed
    /// when their recycle finds the pool gone.
    /// </summary>
    public static void CleanFightAudio()
    { 
        foreach(KeyValuePair<string, Queue<AudioSource>> kv in fightAudioCache)
        {
            foreach(AudioSource audio in kv.Value)
            {
                if (audio != null)
                {
                    GameObject.Destroy(audio.gameObject);
                } 
            } 
            kv.Value.Clear();
        } 
        fightAudioCache.Clear();
        fightAudioCache = new Dictionary<string, Queue<AudioSource>>();
    }

    /// <summary>
    /// The source is destroyed instead of requeued once the pools have been cleaned, its id has no
    /// queue, or no FightCtrl instance exists.
    /// </summary>
    static void OnRecycleAudio(System.Object param)
    {
        AudioSource audio = (AudioSource)param;
        audio.Stop();
        if(fightAudioCache.Count==0 
            || !fightAudioCache.ContainsKey(audio.name)
            || FightCtrl.instance==null )
        {
            GameObject.Destroy(audio.gameObject);
            return;
        }
        fightAudioCache[audio.name].Enqueue(audio);
    }

}
