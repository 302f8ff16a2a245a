/*
 * Runs a seconds-based countdown measured against wall-clock time. Run sets a start time moved
 * back by StartSecond, then a coroutine calls UpdateValue once a second until RemainTime reaches
 * zero, and StopCountDown then fires onFinish. While the onUpdate or onFinish delegates run, the
 * static current points at this instance, so handlers can tell which countdown fired. Setting
 * TotalSecond or StartSecond also calls UpdateValue. Disabling stops the coroutine and OnEnable
 * restarts it if a run was in progress; because RemainTime comes from DateTime.Now, time spent
 * inactive still counts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Sword;

public class CountDown : MonoBehaviour
{
    #region 静态常量
    public const int SecondPerDay = 60 * 60 * 24;
    public const int SecondPerHour = 60 * 60;
    public const int SecondPerMinute = 60;
    #endregion
    /// <summary>
    /// Wall-clock reference point. Run moves it back by StartSecond so that seconds already elapsed
    /// are counted.
    /// </summary>
    private DateTime startTime = DateTime.Now;

    private int countTime;
    public List<EventDelegate> onFinish = new List<EventDelegate>();
    public List<EventDelegate> onUpdate = new List<EventDelegate>();

    /// <summary>
    /// Non-null only while onUpdate or onFinish delegates execute; it is cleared right after.
    /// </summary>
    public static CountDown current;

    public virtual void UpdateValue()
    {
        current = this;
        EventDelegate.Execute(onUpdate);
        current = null;
    }

    //倒计时时间总数
    public int TotalSecond {
        get {
            return countTime;
        }
        set {
            countTime = value;
            UpdateValue();
        }
    }

    //已经度过的时间
    private int _startSeconds;
    public int StartSecond {
        get {
            return _startSeconds;
        }
        set {
            _startSeconds = value;
            UpdateValue();
        }
    }

    private bool isRuning; //是否在激活状态时开始倒计时


    //剩余倒计时时间
    public int RemainTime
    {
        get
        { 
            // Example: countTime 60 with startTime 15.7 s ago gives 60 - 15 = 45, because the cast
            // truncates. Once elapsed time passes countTime the result is clamped to 0.
            int time = Mathf.Max(0, countTime - (int)(DateTime.Now - startTime).TotalSeconds);
            return time;
        }
    }

    public void Run() {

        // Example: StartSecond 10 and TotalSecond 60 makes startTime 10 s ago, so RemainTime reads
        // 50 at once.
        startTime = DateTime.Now.AddSeconds(-StartSecond);
        UpdateValue();
        isRuning = true;
        // When inactive no coroutine can start. isRuning is still set, so OnEnable starts the loop
        // later.
        if (gameObject.activeInHierarchy)
        {
            // Stopping first keeps a repeated Run from leaving two loops ticking.
            StopAllCoroutines(); //停止所有协程
            StartCoroutine(show());
        }
        
    } 
    
    public IEnumerator show() {
        //剩余倒计时时间>0
        while (RemainTime > 0)
        {
            UpdateValue();
            yield return new WaitForSeconds(1f);
        }

        // Final refresh shows 0 before finish resets countTime and _startSeconds.
        UpdateValue();
        finish();
    }

    private void OnEnable() {
        if (!isRuning)
        {//如果在倒计时过程中界面关闭 之后再开启 OnEnable 但是不会掉Run() 而是掉OnEnable() 开启倒计时
            return;
        }

        UpdateValue();
        // If the time ran out while disabled, only isRuning is cleared and onFinish is not
        // executed.
        if (RemainTime > 0)
        {
            StartCoroutine(show());
        }
        else
        {
            //本次倒计时结束 可调用
            isRuning = false;
        }

    }

    private void OnDisable() {
        
        StopAllCoroutines();
    }

    private void finish() {
        StopCountDown(true);
    }

    public void StopCountDown(bool doDispatch = false)
    {
        // With countTime 0, RemainTime reads 0 afterwards. isRuning false keeps OnEnable from
        // restarting.
        this._startSeconds = 0;
        this.countTime = 0;
        StopAllCoroutines();
        if (doDispatch)
        {
            current = this;
            EventDelegate.Execute(onFinish);
        }
        current = null;
        isRuning = false;
    }

}
