/*
 * Slides the object between a hidden and a shown local position with an eased TweenPosition over
 * Duration seconds. It plays a roll-in or roll-out sound and passes the receiver and method name
 * for the tween to call when it finishes.
 */
using UnityEngine;

public class UIShowEffect : MonoBehaviour
{
    public float Duration = 1.0f;
    //隐藏时的位置;
    public Vector3 Hide = Vector3.zero;
    /// <summary>
    /// If this is left at zero, Awake sets it to the starting local position, so a shown position
    /// of exactly zero cannot be set here.
    /// </summary>
    public Vector3 ToShow = Vector3.zero;

    private void Awake()
    {
        //显示时的位置;
        if (ToShow == Vector3.zero)
        {
            ToShow = transform.localPosition;
        }
    }

    public void Show(bool show, GameObject go, string callWhenFinished)
    {
        if (show == true)
        {
            AudioManager.PlayRollInAudio();
            // Jumps to the start point first, so the tween always covers the full path even if an
            // earlier tween was midway.
            transform.localPosition = Hide;
            var play = TweenPosition.Begin(gameObject, Duration, ToShow);
            play.method = UITweener.Method.EaseInOut;
            play.eventReceiver = go;
            play.callWhenFinished = callWhenFinished;
        }
        else
        {
            AudioManager.PlayRollOutAudio();
            transform.localPosition = ToShow;
            var hideplay = TweenPosition.Begin(gameObject, Duration, Hide);
            hideplay.method = UITweener.Method.EaseInOut;
            hideplay.eventReceiver = go;
            hideplay.callWhenFinished = callWhenFinished;
        }
    }
}
