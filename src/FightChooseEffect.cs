/*
 * Slides its GameObject between the public `from` local position and the position it held at
 * Awake, using a TweenPosition with the chosen easing. The slide runs either at once or after the
 * delay set for that direction.
 */
using UnityEngine;
using System.Collections;

public class FightChooseEffect : MonoBehaviour 
{
	private GameObject obj;

	public float showdelay;
	public float hidedelay;

	public float duration = 1.0f;
	public Vector3 from = Vector3.zero;
	/// <summary>
	/// The local position captured in Awake is the shown spot, and `from` is the hidden one.
	/// </summary>
	private Vector3 _to = Vector3.zero;
	private Vector3 _from = Vector3.zero;

	public UITweener.Method mMethod = UITweener.Method.EaseInOut;

	void Awake()
	{
		obj = gameObject;
		if (obj)
		{
			_to = obj.transform.localPosition;
			_from = from;
		}
	}

	void Start () {
	
	}
	#region

	public void Show(bool show)
	{
		if (show)
		{
			// Snapping to the start point first makes each tween cover the full path, whatever the
			// current position.
			obj.transform.localPosition = _from;
			TweenPosition.Begin(obj, duration, _to).method = mMethod;
		}
		else
		{
			obj.transform.localPosition = _to;
			TweenPosition.Begin(obj, duration, _from).method = mMethod;
		}
	}

	public void DelayShow(bool show)
	{
		StartCoroutine(_DelayShow(show));
	}

	IEnumerator _DelayShow(bool show)
	{
		if (show)
		{
			// The object is placed at the start point before the wait, so it sits there during the
			// delay.
			obj.transform.localPosition = _from;
			yield return new WaitForSeconds(showdelay); //延时
		}
		else
		{
			obj.transform.localPosition = _to;	
			yield return new WaitForSeconds(hidedelay); //延时
		}

		this.Show(show);
	}
	#endregion
}
