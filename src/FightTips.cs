/*
 * Shows a single fading combat tip on a label inside a prefab panel created on first use.
 * Instance() builds the panel and adds this component, and Awake then looks up the label and its
 * alpha tween. ShowTipsOnce sets text and colour and restarts the fade. Clear destroys the panel
 * so the next Instance() rebuilds it, while Hide only deactivates it.
 */
using UnityEngine;

/// <summary>
/// 战斗提示
/// </summary>
public class FightTips : MonoBehaviour
{
    static GameObject myui;

    static string MAIN_UI_PATH = "UI/Panels/FightTips";

    #region 场景对象
    private UILabel FightTipsLabel;
    private TweenAlpha twAlpha;
    #endregion

    private static FightTips instance;
    protected FightTips() { }
    /// <summary>
    /// 返回FightTips的实例
    /// </summary>
    /// <returns></returns>
    public static FightTips Instance()
    {
        if (instance == null)
        {
            // myui must be assigned before AddComponent, because Unity runs Awake during
            // AddComponent and Awake reads myui.
            myui = UIManager.InstantiateToParent(MAIN_UI_PATH, "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "FightTips").gameObject;

            if (!myui.GetComponent<FightTips>())
            {
                instance = myui.AddComponent<FightTips>();
            }
        }

        return instance;
    }

    void Awake()
    {
        FightTipsLabel = UtilUnity.FindChild(myui.transform, "lb_FightTips").GetComponent<UILabel>();

        twAlpha = FightTipsLabel.gameObject.GetComponent<TweenAlpha>();
        // A tween is added when the label has none, so ShowTipsOnce always has one to drive.
        if (twAlpha == null)
        {
            twAlpha = FightTipsLabel.gameObject.AddComponent<TweenAlpha>();
        }
    }

    public void ShowTipsOnce(string tip, Color c, float duration)
    {
        FightTipsLabel.text = tip;
        FightTipsLabel.color = c;
        // The label starts hidden, and ResetToBeginning below applies the from value of 1. For
        // example, a duration of 2 goes from fully opaque to invisible over 2 seconds, once.
        FightTipsLabel.alpha = 0;

        twAlpha.style = UITweener.Style.Once;
        twAlpha.from = 1;
        twAlpha.to = 0;
        twAlpha.duration = duration;
        twAlpha.ResetToBeginning();
        twAlpha.Play(true);
    }


    /// <summary>
    /// 清除该对象
    /// </summary>
    public static void Clear()
    {
        if (myui != null)
        {
            GameObject.Destroy(myui);
            // Both statics are reset, so the next Instance() builds a new panel.
            myui = null;
            instance = null;
        }
    }
    /// <summary>
    /// 隐藏对象
    /// </summary>
    public static void Hide()
    {
        if (myui)
        {
            myui.gameObject.SetActive(false);
        }
    }

    public void SetVisible(bool visible)
    {
		// Hiding through this method destroys the panel rather than deactivating it.
		if(!visible)
		{
			Clear ();
		}
		else
		{
			myui.SetActive(true);
		}
    }
}
