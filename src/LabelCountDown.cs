/*
 * Shows a CountDown's remaining time in the first UILabel found on this object or its children.
 * The text is rewritten on every UpdateValue before the base class runs the onUpdate delegates.
 * Hours are not wrapped at a day.
 */
using UnityEngine;
using System;
using Sword;

public class LabelCountDown : CountDown
{
    private UILabel _label;

    public string Format = "hh:mm:ss";

    private void Awake()
    {
		// The label may be absent; UpdateValue then only runs the base delegates.
		_label = gameObject.GetComponentInChildren<UILabel> ();
		if(_label != null)
        {
			_label.text = string.Empty;
		}
	}

    public override void UpdateValue()
    {
        
        if (_label != null)
        {
            _label.text = GetTimeString(this.RemainTime, this.Format);
        }
        base.UpdateValue ();
	}

    //剩余时间 进行实际拼接
	private string GetTimeString(int second,string format)
	{
        second = Math.Max(second,0);
	    // Lowercased, so "HH:MM:SS" works the same as "hh:mm:ss".
	    format = format.ToLower();

        // Example: 3725 s gives hour 1, remainder 125, minute 2, second 5, so "hh:mm:ss" becomes
        // "01:02:05".
        int hour = second / SecondPerHour;
		second %= SecondPerHour;
		int minute = second / SecondPerMinute;
		second %= SecondPerMinute;

	    // Two-letter tokens are replaced before single letters, so "hh" is zero-padded and a lone
	    // "h" is not.
	    format = format.Replace("hh", hour >= 10 ? hour.ToString() : "0" + hour);
        format = format.Replace("h", hour.ToString());

        format = format.Replace("mm", minute >= 10 ? minute.ToString() : "0" + minute);
        format = format.Replace("m", minute.ToString());
       
        format = format.Replace("ss", second >= 10 ? second.ToString() : "0" + second);
        format = format.Replace("s", second.ToString());
        return format;
	}
}
