/*
 * Counts a displayed number, and an optional progress bar, from the shown value to a new one.
 * mCurValue is what is drawn and mValue is the target. ShowEffect shakes the icon and, when the
 * object is active and scrolling is on, starts RefreshText, which steps toward the target at
 * frameRate steps per second and then snaps to it. RefleshValue draws mCurValue against mTotal and
 * turns the labels red above the total. ShowFlyToBarEffect separately flies a clone from a world
 * point to EndPos, lights a Shine child, and destroys the clone.
 */
#region

using System.Collections;
using Sword;
using UnityEngine;

#endregion

//数字滚动特效
public class NumScrollingIconShaking : MonoBehaviour
{
    public UILabel Text;
    public UILabel Text2;
    public UIProgressBar bar;

    public Animation Icon;

    public bool isscience;
    public bool isScroll = true;
    public int frameRate = 30;
    private int mCurValue;
    private int mValue;
    private int mTotal;
    /// <summary>
    /// Nullable so each label's original color is captured on its first draw and put back whenever
    /// the value is no longer above the total.
    /// </summary>
    private Color? mTextColor;
    private Color? mText2Color;

    public Transform EndPos;
    public GameObject FlyEffect;
    private Camera _modelCam;
    private Camera _uiCam;

    /// <summary>
    /// Cached on first use. The lookup runs again only while the cached camera is null.
    /// </summary>
    public Camera ModelCam
    {
        get
        {
            if (_modelCam == null)
            {
                _modelCam = MainCamera.Instance.camera;
            }
            return _modelCam;
        }
    }

    public Camera UICam
    {
        get
        {
            if (_uiCam == null)
            {
                _uiCam = GameObject.Find("UIRoot/Camera").GetComponent<Camera>();
            }
            return _uiCam;
        }
    }

    private void OnEnable()
    {
        if (Icon)
        {
            Icon.Stop();
        }
    }

    public void ShowEffect(int value, int total)
    {
        ShakeIcon();
        // Inactive objects cannot run coroutines, and isScroll false means no counting, so both
        // cases set the value immediately.
        if (!gameObject.activeInHierarchy || !isScroll)
        {
            mValue = mCurValue = value;
            mTotal = total;
            RefleshValue();
            return;
        }
        // Calling again with the same target and total does not restart the count, although the
        // icon has still shaken above.
        if (mValue == value && mTotal == total)
        {
            return;
        }
        mValue = value;
        mTotal = total;
        StopCoroutine("RefreshText");

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine("RefreshText");
        }
        else
        {
            RefleshValue();
        }
    }

    public void SetValue(int value, int total)
    {
        mValue = mCurValue = value;
        mTotal = total;
        RefleshValue();
    }

    private IEnumerator RefreshText()
    {
        var unitCount = 30f;
        var curValue = Util.ToFloat(mCurValue);
        // Step size: going from 0 to 300 gives 10 per step. With frameRate 30, each step waits
        // about 0.033 s.
        var unit = (Util.ToFloat(mValue) - curValue)/unitCount;
        var timeUnit = 1f/frameRate;
        for (var i = 0; i <= unitCount; i++)
        {
            curValue += unit;
            // Clamped so that a downward count never shows a negative number.
            if (curValue <= 0f)
            {
                curValue = 0f;
            }
            mCurValue = Util.ToInt(curValue);
            RefleshValue();
            yield return new WaitForSeconds(timeUnit);
        }

        mCurValue = mValue;
        RefleshValue();
    }

    private void ShakeIcon()
    {
        if (Icon)
        {
            if (gameObject.activeInHierarchy) // 解决切界面在树母由一级界面 进入二级界面时出现的问题；
            {
                Icon.Stop();
                Icon.Play();
            }
        }
    }

    private void RefleshValue()
    {
        if (Text != null)
        {
            if (isscience)
            {
                Text.text = UtilMath.FormatScience(mCurValue);
            }
            else
            {
                Text.text = UtilMath.FormatDouHao(mCurValue);
            }
            // 在这里做这个特例是为了AbilityLv，以后要修改的话将在Text里面的内容删了即可
            if (mTextColor == null)
            {
                mTextColor = Text.color;
            }
            // Red marks a value above the total. Otherwise the captured original color is
            // restored.
            Text.color = mCurValue > mTotal ? Color.red : mTextColor.Value;
        }
        if (Text2 != null)
        {
            Text2.text = UtilMath.FormatDouHao(mCurValue);
            // 在这里做这个特例是为了AbilityLv，以后要修改的话将在Text里面的内容删了即可
            if (mText2Color == null)
            {
                mText2Color = Text2.color;
            }
            Text2.color = mCurValue > mTotal ? Color.red : mText2Color.Value;
        }
        if (bar != null)
        {
            // A zero total would divide by zero, so the bar shows empty. For example, 50 of 200
            // gives 0.25.
            if (mTotal != 0)
            {
                bar.value = mCurValue * 1f / mTotal;
            }
            else
            {
                bar.value = 0f;
            }
        }
    }

    public void ShowFlyToBarEffect(Vector3 origin)
    {
        if (FlyEffect == null)
        {
            return;
        }
        // Converts through screen space, from the model camera's world point to pixels and then to
        // the UI camera's world space. z is then set to 0.
        var uiPos = ModelCam.WorldToScreenPoint(origin);
        var flyPos = UICam.ScreenToWorldPoint(uiPos);
        flyPos.z = 0;
        var go = AssetManager.Clone(FlyEffect);
        go.transform.position = flyPos;
        go.SetActive(true);
        // Applied to the whole clone hierarchy, so every child is on the UI_1 layer as well.
        UtilUnity.SetLayerRecursive(go.transform, LayerMask.NameToLayer("UI_1"));
        var pos = go.GetComponent<TweenPosition>();
        if (pos == null)
        {
            pos = go.AddComponent<TweenPosition>();
        }
        pos.duration = 0.8f;
        pos.from = flyPos;
        pos.to = EndPos.position;
        pos.style = UITweener.Style.Once;
        pos.delay = 0.5f;
        pos.PlayForward();
        // Timing: the tween starts after 0.5 s and ends at 1.3 s. At 1.5 s the clone is destroyed
        // and EffectShine turns on the Shine child, then turns it off after 0.5 s more.
        TimeManager.RunAfterTime(1.5f, DelFlyEffect, go);
        StartCoroutine(EffectShine(go));
    }

    private IEnumerator EffectShine(GameObject flyObject)
    {
        yield return new WaitForSeconds(1.5f);
        var shine = UtilUnity.FindChild(transform, "Shine");
        if (shine != null)
        {
            shine.gameObject.SetActive(true);
            TimeManager.RunAfterTime(0.5f,
                                     delegate(object param)
                                         {
                                             var go = (GameObject) param;
                                             if (go != null)
                                             {
                                                 go.SetActive(false);
                                             }
                                         },
                                     shine.gameObject);
        }
    }

    private static void DelFlyEffect(object param)
    {
        var go = (GameObject) param;
        if (go != null)
        {
            Object.Destroy(go);
        }
    }
}
