/*
 * Shows experience gains on a level label and a fill bar. mCurValue is the target and mValue is
 * the value on screen, which ResetUI draws. For a rise, Play shows a floating EXP text for 1.7 s
 * and then climbs mValue to the target in 30 steps, replaying Ani at each level change. At the
 * same time, PlayShan briefly lights shan if the start and end levels differ.
 */
#region

using System.Collections;
using Sword;
using UnityEngine;

#endregion

//数字滚动特效
public class LevelScrollingIconShaking : MonoBehaviour
{
    public UILabel LevelNum;
    public UISprite LevelTiao;

    public Animation Ani;
    public UILabel fly;
    public GameObject shan;
    /// <summary>
    /// Both fields start at -1, meaning nothing has been shown yet, so the first nonzero value is
    /// applied at once.
    /// </summary>
    private int mCurValue = -1;
    private float mValue = -1;

    private void OnEnable()
    {
        if (mValue != mCurValue)
        {
            mValue = mCurValue;
            ResetUI();
            shan.SetActive(false);
        }
    }

    public void ShowEffect(int value)
    {
        if (value == 0)
        {
            return;
        }
        // A drop, an equal value or the first value is applied instantly, with no floating text or
        // count.
        if (value <= mCurValue || mValue == -1)
        {
            StopCoroutine("Play");
            StopCoroutine("PlayShan");
            mCurValue = value;
            mValue = mCurValue;
            ResetUI();
            shan.SetActive(false);
            return;
        }
        // Coroutines cannot start on an inactive object, so the value is applied at once instead.
        if (!gameObject.activeInHierarchy)
        {
            StopCoroutine("Play");
            StopCoroutine("PlayShan");
            mCurValue = value;
            mValue = mCurValue;
            ResetUI();
            shan.SetActive(false);
            return;
        }
        // The old target becomes the start point. If an earlier Play was midway, the count
        // restarts from that old target, not from where the count had reached.
        mValue = mCurValue;
        mCurValue = value;
        StopCoroutine("Play");
        StopCoroutine("PlayShan");
        StartCoroutine("Play");
        StartCoroutine("PlayShan");
    }

    private IEnumerator Play()
    {
        fly.transform.parent.gameObject.SetActive(true);
        fly.text = string.Format("EXP + {0}", (mCurValue - mValue).ToString());
        yield return new WaitForSeconds(1.7f);
        fly.transform.parent.gameObject.SetActive(false);
        var loops = 30;
        // Step size per loop: going from 100 to 400 gives 10 per step, over about 30 × 0.033 s ≈ 1
        // s.
        var unit = (UtilMath.ToFloat(mCurValue) - mValue)/loops;
        int _level;
        var level = ExpInfo.GetLevelByExp((int) mValue);
        for (var i = 0; i < loops; i++)
        {
            mValue += unit;
            _level = ExpInfo.GetLevelByExp((int) mValue);
            if (_level != level)
            {
                PlayAni();
                level = _level;
            }
            ResetUI();
            yield return new WaitForSeconds(0.033f);
        }
        // Snaps to the exact target so that rounding in the float steps cannot leave the label or
        // bar short.
        mValue = mCurValue;
        _level = ExpInfo.GetLevelByExp((int) mValue);
        if (_level != level)
        {
            PlayAni();
            level = _level;
        }
        ResetUI();
    }

    private IEnumerator PlayShan()
    {
        var level = ExpInfo.GetLevelByExp((int) mValue);
        var _level = ExpInfo.GetLevelByExp((int) mCurValue);
        yield return new WaitForSeconds(1.7f);
        if (level != _level)
        {
            shan.SetActive(true);
        }
        yield return new WaitForSeconds(0.33f);
        shan.SetActive(false);
    }

    private void ResetUI()
    {
        LevelTiao.fillAmount = ExpInfo.GetLevelUpProgress((int) mValue);
        LevelNum.text = ExpInfo.GetLevelByExp((int) mValue).ToString();
        fly.transform.parent.gameObject.SetActive(false);
    }

    private void PlayAni()
    {
        Ani.Stop();
        Ani.Play();
    }
}
