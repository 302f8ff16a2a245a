/*
 * Drives a single loading panel through static state shared by every caller. BeginShow activates
 * this component and calls Active, which finds or creates the LoadingPanel under the top UI root
 * and caches its child transforms and labels. OnSetShowType then picks which children show, the
 * begin callback fires and a random tip is set. ShowStage sets a target fraction, Update walks
 * delta toward it every tenth frame, and each write to progress updates the slider and fires
 * change. Close fires stop, drops all callbacks, hides the children and destroys the panel.
 */
using Sword;
using System;
using UnityEngine;

public class Loading : MonoBehaviour
{
    public delegate void OnChange();

    public delegate void OnBegin();

    public delegate void OnStop();

    public delegate void OnPause();

    public enum LoadingType
    {
        None,
        LoginProgress,
        NormalProgress,
        CircleBar,
        LineBar,
        FightProgress,
        AutoProgress
    }

    /// <summary>
    /// Set in Awake and returned by getInstance; Clear nulls it, after which most static methods
    /// that check getInstance do nothing.
    /// </summary>
    private static Loading instance;

    /// <summary>
    /// TotalStep and NowStep are written by ShowStage; their ratio is the stage target, and
    /// TotalStep also divides the Update step size.
    /// </summary>
    public static float TotalStep = 1f;

    public static float NowStep = 1f;

    public static float LoadingSpeed = 1f;

    public static string loadInfo = string.Empty;

    /// <summary>
    /// Backing field of progress; only the setter writes it, so every change also reaches the
    /// slider.
    /// </summary>
    private static float _progress = 0f;

    /// <summary>
    /// This is the panel root and doubles as the "panel exists" test for most methods. After
    /// DelLoading destroys its GameObject, Unity's overloaded null comparison makes these checks
    /// see null, and Active then looks up or recreates the panel.
    /// </summary>
    private static Transform loadingTr;

    private static Transform progressTr;

    private static Transform circleTr;

    private static Transform lineTr;

    private static Transform titleTr;

    private static Transform tipsTr;

    private UISlider progressSlider;

    private static UILabel versionLabel;

    private static UILabel circleInfoLabel;

    private static UILabel lineInfoLabel;

    private static UILabel progressInfoLabel;

    private static LoadingType loadingType = LoadingType.None;

    /// <summary>
    /// The begin, pause and stop callbacks each fire at most once and are cleared right after
    /// firing; change stays set until Close.
    /// </summary>
    public static Loading.OnChange change;

    public static Loading.OnBegin begin;

    public static Loading.OnStop stop;

    public static Loading.OnPause pause;

    public static float nextProgress = 0f;

    /// <summary>
    /// nowProgress is the current stage target in 0..1, and delta is the animated value Update
    /// moves toward it.
    /// </summary>
    public static float nowProgress = 0f;

    private static float delta = 0f;

    /// <summary>
    /// scheId tracks the per-frame OnSlider schedule and closeScheId the timed close from
    /// BeginShow(type, time); -1 means none.
    /// </summary>
    private int scheId = -1;

    private int closeScheId = -1;

    public static float mProgress = 1f;

    /// <summary>
    /// Uses Unity's implicit bool on the Transform, so this reports whether the panel object
    /// exists, not whether it is active.
    /// </summary>
    public static bool IsShowing {
        get {
            return loadingTr;
        }
    }

    public static LoadingType Type {
        get { return loadingType; }
    }

    private void Awake()
    {
        // While loadingTr is still null, OnSetShowType returns at once, so this only hides the
        // children of a panel that was already cached.
        instance = this;
        // 默认这个界面不显示
        OnSetShowType(LoadingType.None);   
    }

    public static Loading getInstance()
    {
        return instance;
    }

    /*
     *  开始显示界面
     */
    public static void BeginShow(LoadingType type)
    {
        mProgress = 0;
        if (getInstance() != null)
        {
            // OnProgressStop deactivates this GameObject when a show ends, so the next show must
            // reactivate it first.
            getInstance().gameObject.SetActive(true);
        }
        // Active must run before OnSetShowType, because OnSetShowType does nothing without
        // loadingTr.
        Active(true);
        OnSetShowType(type);
        OnProgressBegin();

        var tipTr = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Tip");
        if (tipTr != null)
        {
            var label = tipTr.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = TipsInfo.RandomTip();
            }
        }
    }

    /// <summary>
    /// Any pending timed close is removed first, so only the latest time ends the show. Without an
    /// instance the close is scheduled but not tracked for removal.
    /// </summary>
    public static void BeginShow(LoadingType type, float time)
    {
        BeginShow(type);
        if (getInstance() != null)
        {
            TimeManager.RemoveSchedule(getInstance().closeScheId);
            getInstance().closeScheId = TimeManager.RunAfterTime(time, OnTimeEnd, null);
        }
        else
        {
            TimeManager.RunAfterTime(time, OnTimeEnd, null);
        }
    }

    public static void OnTimeEnd(object args)
    {
        Loading.EndShow();
    }

    /// <summary>
    /// Only FightProgress and None switch elements off. The other branches only switch elements on,
    /// so what shows also depends on what an earlier call left visible.
    /// </summary>
    public static void OnSetShowType(LoadingType type)
    {
        if(loadingTr == null)
        {
            return;
        }
        
        loadingType = type;
        if(type == LoadingType.FightProgress)
        {
            circleTr.gameObject.SetActive(true);
            lineTr.gameObject.SetActive(false);
            progressTr.gameObject.SetActive(false);
            versionLabel.gameObject.SetActive(false);
            tipsTr.gameObject.SetActive(true);
            titleTr.gameObject.SetActive(false);
        } 
        else if(type == LoadingType.CircleBar)
        {
            circleTr.gameObject.SetActive(true);
            tipsTr.gameObject.SetActive(true);
            titleTr.gameObject.SetActive(true);
        } 
        else if(type == LoadingType.LineBar)
        {
            lineTr.gameObject.SetActive(true);
            tipsTr.gameObject.SetActive(true);
            titleTr.gameObject.SetActive(true);
        } 
        else if(type == LoadingType.LoginProgress)
        {
            progressTr.gameObject.SetActive(true);
            tipsTr.gameObject.SetActive(true);
            titleTr.gameObject.SetActive(true);
        } 
        else if(type == LoadingType.NormalProgress)
        {
            progressTr.gameObject.SetActive(true);
            versionLabel.gameObject.SetActive(false);
            tipsTr.gameObject.SetActive(true);
            titleTr.gameObject.SetActive(true);
        }
        else if (type == LoadingType.AutoProgress)
        {
            progressTr.gameObject.SetActive(true);
            tipsTr.gameObject.SetActive(true);
            titleTr.gameObject.SetActive(true);
        }
        else
        {
            circleTr.gameObject.SetActive(false);
            lineTr.gameObject.SetActive(false);
            progressTr.gameObject.SetActive(false);
            versionLabel.gameObject.SetActive(false);
            tipsTr.gameObject.SetActive(false);
            titleTr.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The first call with no cached panel finds it or builds it from a prefab, then caches every
    /// child in statics. Later calls only toggle the panel. Both paths end by setting progress to
    /// 0, which pushes 0 to the slider.
    /// </summary>
    public static void Active(bool isActive)
    {
        if (getInstance() == null)
        {
            return;
        }
        if (loadingTr != null)
        {
            loadingTr.gameObject.SetActive(isActive);
        } 
        else 
        {
            loadingTr = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel");
            if(loadingTr == null)
            {
                string name = UtilString.GetChildName("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel");
                // The panel is built under the parent of the panel path from the prefab at
                // UI/Panels/LoadingPanel/{name}.
                loadingTr = UIManager.GetOrCreateUIForAnyParent(UtilString.GetParentPath("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel"), name, GetLoadingPrefabPath(name));
            }

            if(loadingTr != null)
            {
                loadingTr.gameObject.SetActive(isActive);
                loadingTr.localScale = new Vector3(1f, 1f, 1f);
                circleTr = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Circle");
                lineTr = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Line");
                progressTr = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Progress");

                // progressSlider is an instance field, which is why this method returns early when
                // there is no instance.
                getInstance().progressSlider = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Progress/ProgressBar").GetComponent<UISlider>();
                versionLabel = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Progress/Version").GetComponent<UILabel>();
                circleInfoLabel = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Circle/Info").GetComponent<UILabel>();
                lineInfoLabel = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Line/Info").GetComponent<UILabel>();
                progressInfoLabel = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Progress/Info").GetComponent<UILabel>();

                tipsTr = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Tip");
                titleTr = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/LoadingPanel/Title");
                // The version text is built from Config.version at caching time, so it is written
                // once per panel lookup.
                versionLabel.text = "版本 " + Config.version;
            }
            else
            {
                UtilLog.LogError("Error can't find Loading PanelTr");
            }
        }
        progress = 0f;
    }

    /// <summary>
    /// The pending pause callback fires first. The previous target then becomes delta, so the bar
    /// animates from the old stage end to the new one: for stage 1 of 4 followed by stage 2 of 4,
    /// delta is 0.25 and nowProgress is 0.5.
    /// </summary>
    public static void ShowStage(string loadInfo, float nowStep, float totalStep)
    {
        OnProgressPause();
        TotalStep = totalStep;
        NowStep = nowStep;
        delta = nowProgress;
        nowProgress = NowStep / TotalStep;
        Loading.loadInfo = loadInfo;
    }

    /// <summary>
    /// EndShow and CutShow both close the panel and reset progress to 0.
    /// </summary>
    public static void EndShow()
    {
        if(loadingTr == null)
        {
            return;
        }
        Close();
        progress = 0f;
    }

    public static void CutShow()
    {
        if(loadingTr == null)
        {
            return;
        }
        Close();
        progress = 0f;
    }


    private void Update()
    {
        if(loadingTr == null)
        {
            return;
        }
        // AutoProgress adds 0.01 every frame, reaching 1 after 100 frames, and skips the
        // throttling and stage logic below.
        if (loadingType == LoadingType.AutoProgress)
        {
            progress += 0.01f;
            return;
        }

        // Everything below runs only on every tenth frame.
        if (Time.frameCount % 10 != 0)
        {
            return;
        }

        // Circle and line modes only refresh their text; they never move delta.
        if (loadingType == LoadingType.CircleBar)
        {
            setCircleInfo(loadInfo);

            return;
        }
        else if (loadingType == LoadingType.LineBar)
        {
            setLineInfo(loadInfo);

            return;
        }

        if (!loadingTr.gameObject.activeSelf && progressTr.gameObject.activeSelf)
        {
            return;
        }

        // The step runs every tenth frame, so it covers ten frames' time. With LoadingSpeed 1 and
        // TotalStep 4 it adds about 0.04 at 60 fps.
        float d = Time.deltaTime * 10 * (LoadingSpeed / TotalStep);
        // While delta is at or below the target, progress shows delta and then delta steps
        // forward. If that step overshoots, progress is set to the target itself, so the bar ends
        // exactly on it. On the next pass the else branch fires the one-shot pause callback.
        if (delta <= nowProgress)
        {
            progress = delta;
            setProgressInfo(loadInfo);

            delta += d;
            if (delta > nowProgress)
            {
                progress = nowProgress;
            }
        }
        else 
        {
            if (delta < nowProgress)
            {
                delta = nowProgress;
            }
            Loading.OnProgressPause();
        }
    }

    /// <summary>
    /// Each assignment goes through OnProgressChange, so setting progress also sets the slider and
    /// fires change.
    /// </summary>
    public static float progress
    {
        get
        {
            return _progress;
        }
        set
        {
            _progress = value;
            Loading.OnProgressChange();
        }
    }

    /// <summary>
    /// The stop callback runs first, while the panel still exists. OnProgressStop also deactivates
    /// this component's GameObject, which triggers OnDisable and cancels the schedules. The
    /// callbacks are then dropped, the children are hidden and the panel is destroyed.
    /// </summary>
    public static void Close()
    {
        if(loadingTr == null)
        {
            return;
        }
        OnProgressStop();
        setProgressInfo("正在加载...");
        change = null;
        stop = null;
        pause = null;
        begin = null;
        OnSetShowType(LoadingType.None);
        DelLoading();
    }

    public static void DelLoading()
    {
        if (loadingTr)
        {
            GameObjectUtil.DestroySelf(loadingTr.gameObject);
        }
    }

    /// <summary>
    /// Stores the text for Update's circle and line refreshes and shows it on the circle label at
    /// once.
    /// </summary>
    public static void SetInfo(string info)
    {
        if(loadingTr == null)
        {
            return;
        }
        loadInfo = info;
        setCircleInfo(loadInfo);
    }

    public static void setProgressInfo(string info)
    {
        if(loadingTr == null)
        {
            return;
        }
        if(progressInfoLabel != null)
        {
            progressInfoLabel.text = info;
        }
    }

    public static void setCircleInfo(string info)
    {
        if(loadingTr == null)
        {
            return;
        }
        if(progressInfoLabel != null)
        {
            circleInfoLabel.text = info;
        }
    }

    public static void setLineInfo(string info)
    {
        if(loadingTr == null)
        {
            return;
        }
        if(progressInfoLabel != null)
        {
            lineInfoLabel.text = info;
        }
    }

    /// <summary>
    /// Full teardown that also resets the stage animation values and unregisters the module.
    /// progress is reset while instance is still set, because OnProgressChange reads the instance.
    /// </summary>
    public static void Clear()
    {
        if(loadingTr != null)
        {
            GameObjectUtil.DestroySelf(loadingTr.gameObject);
        }
        loadingTr = null;

        delta = 0;
        progress = 0;
        nowProgress = 0;

        ModuleManager.DelModule(getInstance());
        instance = null;
    }

    /// <summary>
    /// For example, the name LoadingPanel gives UI/Panels/LoadingPanel/LoadingPanel.
    /// </summary>
    private static string GetLoadingPrefabPath(string panelName)
    {
        return string.Format("UI/Panels/LoadingPanel/{0}", panelName);
    }

    public float GetProgress()
    {
        return _progress;
    }

    public static void OnProgressBegin()
    {
        UtilLog.LogNormal("OnProgressBegin");
        if (begin != null)
        {
            Loading.begin();
        }
        begin = null;
    }

    /// <summary>
    /// If no slider has been cached, this returns before the change callback fires.
    /// </summary>
    public static void OnProgressChange()
    {
        if(getInstance().progressSlider == null)
        {
            return;
        }
        getInstance().progressSlider.value = progress;
        if(change != null)
        {
            Loading.change();
        }
    }

    public static void OnProgressPause()
    {
        if (pause != null)
        {
            UtilLog.LogWarning("OnProgressPause");
            Loading.pause();
        }
        pause = null;
    }

    /// <summary>
    /// Deactivating this GameObject runs OnDisable, which removes both schedules.
    /// </summary>
    public static void OnProgressStop()
    {
        if (stop != null)
        {
            UtilLog.LogNormal("OnProgressStop");
            Loading.stop();
        }
        stop = null;
        if (getInstance() != null)
        {
            getInstance().gameObject.SetActive(false);
        }
    }

    public static void setOnProgressBegin(Loading.OnBegin begin)
    {
        Loading.begin = begin;
    }

    public static void setOnProgressPause(Loading.OnPause pause)
    {
        Loading.pause = pause;
    }

    public static void setOnProgressChange(Loading.OnChange change)
    {
        Loading.change = change;
    }

    public static void setOnProgressStop(Loading.OnStop stop)
    {
        Loading.stop = stop;
    }

    public static void SetSlider(int start, int end)
    {
        if (instance != null)
        {
            instance.OnSlider(start, end);
        }
    }

    /// <summary>
    /// Each frame the slider gets cur/end and cur grows by 2. With start 0 and end 100 the values
    /// are 0, 0.02, 0.04 and so on, reaching 1 after 50 frames. The schedule keeps running until
    /// the next OnSlider call or OnDisable removes it.
    /// </summary>
    public void OnSlider(int start, int end)
    {
        int cur = start;
        TimeManager.RemoveSchedule(scheId);
        scheId = TimeManager.RunFrameEvery(1, (obj) =>
        {
            progressSlider.value = cur * 1f / end;
            progress = progressSlider.value;

            cur += 2;
        });

    }

    /// <summary>
    /// Resetting the ids to -1 marks that no schedule is pending.
    /// </summary>
    private void OnDisable()
    {
        //对hide函数的调用，即删除其他界面关闭的schedule，避免无界面调用
        TimeManager.RemoveSchedule(scheId);
        TimeManager.RemoveSchedule(closeScheId);
        scheId = -1;
        closeScheId = -1;
        StopAllCoroutines();
    }
}
