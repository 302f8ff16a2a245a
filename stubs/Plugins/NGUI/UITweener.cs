// Replaces the NGUI plug-in's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenRotation) and
// its TypewriterEffect, written from the game's calls. They advance on the frame loop by Time.deltaTime;
// when a tween ends it runs onFinished (with UITweener.current set) and sends callWhenFinished to eventReceiver.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mStartTime;

	protected virtual void Start() { Update(); }

	protected virtual void Update()
	{
		if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
		if (Time.time < mStartTime) return;

		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
		}

		if (style == Style.Once && (duration <= 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finished();
		}
		else Sample(mFactor, false);
	}

	void Finished()
	{
		UITweener before = current;
		current = this;
		// Callbacks run from a list of their own: what they add is kept for the next end, not run now,
		// and those that are not one-shot stay for the next end too.
		List<EventDelegate> ran = onFinished;
		onFinished = new List<EventDelegate>();
		EventDelegate.Execute(ran);
		if (ran != null)
			foreach (EventDelegate ed in ran)
				if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		current = before;
	}

	/// <summary>Applies the tween at progress factor, through the easing method.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float t = Mathf.Clamp01(factor);
		const float halfPi = (float)(Math.PI / 2);
		switch (method)
		{
			case Method.EaseIn: t = 1f - (float)Math.Cos(t * halfPi); break;
			case Method.EaseOut: t = (float)Math.Sin(t * halfPi); break;
			case Method.EaseInOut: t = 0.5f - 0.5f * (float)Math.Cos(t * Math.PI); break;
			case Method.BounceIn: t = 1f - Bounce(1f - t); break;
			case Method.BounceOut: t = Bounce(t); break;
		}
		OnUpdate(t, isFinished);
	}

	static float Bounce(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Plays from where the tween is now, towards to (forward) or from (reverse).</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Goes back to the start of the current direction (from when forward, to when reversed), delay included.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Gets (or adds) T on go and starts it forward from progress 0, once, without delay settings reset.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public bool worldSpace;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.worldSpace = worldSpace;
		comp.from = comp.value;
		comp.to = pos;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

/// <summary>Fades the UIRect (panel or widget) on its object, or else the first one below it.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	UIRect mRect;

	UIRect rect
	{
		get
		{
			if (mRect == null) { mRect = GetComponent<UIRect>(); if (mRect == null) mRect = GetComponentInChildren<UIRect>(); }
			return mRect;
		}
	}

	public float value
	{
		get { return rect != null ? rect.alpha : 1f; }
		set { if (rect != null) rect.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

/// <summary>Turns the local rotation between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
	}
}

/// <summary>Shows its UILabel's text a character at a time (charsPerSecond), starting over when enabled or
/// given new text; each step calls actionPlayAudio, and the end runs onFinished and shows the cursor.</summary>
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public Action actionPlayAudio;

	UILabel mLabel;
	GameObject mCursor;
	string mFullText;
	int mOffset;
	float mPending;
	bool mReset = true, mActive;

	UILabel label { get { if (mLabel == null) mLabel = GetComponent<UILabel>(); return mLabel; } }

	void OnEnable() { mReset = true; mActive = true; }

	public void SetText(string text)
	{
		mFullText = text ?? "";
		mReset = true;
		mActive = true;
	}

	/// <summary>The cursor object goes under the label, hidden until the text is complete.</summary>
	public void SetCursor(GameObject cursor)
	{
		mCursor = cursor;
		if (cursor == null) return;
		cursor.transform.parent = transform;
		cursor.SetActive(false);
	}

	/// <summary>Shows the cursor at the end of the label (the label's right edge, nothing being measured).</summary>
	public void SetCursorPos()
	{
		if (mCursor == null || label == null) return;
		Vector4 d = label.drawingDimensions;
		mCursor.transform.localPosition = new Vector3(d.z, d.y, 0f);
		mCursor.SetActive(true);
	}

	/// <summary>Shows the whole text at once and ends.</summary>
	public void Finish()
	{
		if (!mActive) return;
		if (mFullText == null && label != null) mFullText = label.text;
		mOffset = mFullText == null ? 0 : mFullText.Length;
		if (label != null) label.text = mFullText;
		End();
	}

	void End()
	{
		mActive = false;
		SetCursorPos();
		EventDelegate.Execute(onFinished);
	}

	void Update()
	{
		if (!mActive || label == null) return;
		if (mReset)
		{
			mReset = false;
			if (mFullText == null) mFullText = label.text;
			mOffset = 0;
			mPending = 0f;
			label.text = "";
			if (mCursor != null) mCursor.SetActive(false);
		}
		mPending += Time.deltaTime * Mathf.Max(1, charsPerSecond);
		int before = mOffset;
		while (mPending >= 1f && mOffset < mFullText.Length) { mPending -= 1f; ++mOffset; }
		if (mOffset != before)
		{
			label.text = mFullText.Substring(0, mOffset);
			if (actionPlayAudio != null) actionPlayAudio();
		}
		if (mOffset >= mFullText.Length) End();
	}
}
