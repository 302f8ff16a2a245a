/*
 * Shows the current Unix time on the attached UILabel in timeFormat, refreshing every fifth frame
 * and restoring a missing label or format on the fly.
 */
using UnityEngine;

public class EmailNowTime : MonoBehaviour {
	private UILabel timeLabel;
	public string timeFormat = "yyyy.MM.dd HH:mm:ss";
	void Start () {
		timeLabel=GetComponent<UILabel>();
	}
	
	void Update () {
		if(Time.frameCount %5!=0)return;
		if(timeLabel==null){
			timeLabel=this.GetComponent<UILabel>();
		}
		if(timeFormat == null){
			timeFormat = "yyyy.MM.dd HH:mm:ss";
		}
		timeLabel.text = UtilMath.FormatTime(UtilMath.UnixTimeStempNow(), timeFormat);
	}
}
