// Replaces the NGUI plug-in's input controls (UIButtonColor, UIButton, UIButtonScale, UIEventListener,
// UIForwardEvents, UIInput, UIProgressBar, UISlider, UIToggle, UIPopupList, UITextList, UICamera), written
// from the game's calls. There is no device: the controls act when their GameObject gets the message a
// tap sends (OnClick; OnPress(bool) for UIEventListener) or when the game sets their value.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.88f, 0.88f, 1f);
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	Color mDefaultColor;
	bool mHasDefault;
	protected State mState = State.Normal;

	protected UIWidget targetWidget
	{
		get
		{
			GameObject go = tweenTarget != null ? tweenTarget : gameObject;
			return go.GetComponent<UIWidget>();
		}
	}

	/// <summary>The target widget's colour in the normal state (read from the widget the first time).</summary>
	public Color defaultColor
	{
		get
		{
			if (!mHasDefault) { UIWidget w = targetWidget; mDefaultColor = w != null ? w.color : Color.white; mHasDefault = true; }
			return mDefaultColor;
		}
		set
		{
			mDefaultColor = value; mHasDefault = true;
			if (mState == State.Normal) { UIWidget w = targetWidget; if (w != null) w.color = value; }
		}
	}

	protected virtual void SetState(State s)
	{
		Color c = defaultColor;
		mState = s;
		if (s == State.Hover) c = hover;
		else if (s == State.Pressed) c = pressed;
		else if (s == State.Disabled) c = disabledColor;
		UIWidget w = targetWidget;
		if (w != null) w.color = c;
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite, pressedSprite, disabledSprite;

	string mNormalSprite;
	bool mSwapped;

	UISprite targetSprite
	{
		get
		{
			GameObject go = tweenTarget != null ? tweenTarget : gameObject;
			return go.GetComponent<UISprite>();
		}
	}

	public string normalSprite
	{
		get { if (mNormalSprite == null) { UISprite s = targetSprite; if (s != null) mNormalSprite = s.spriteName; } return mNormalSprite; }
		set { mNormalSprite = value; UISprite s = targetSprite; if (s != null && mState == State.Normal) s.spriteName = value; }
	}

	/// <summary>Enabled when the component and its collider (if any) are enabled; setting it toggles the collider.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value; else enabled = value;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	/// <summary>Also shows the state's sprite (hover/pressed/disabledSprite, when set) and the normal one again after it.</summary>
	protected override void SetState(State s)
	{
		string normal = normalSprite;
		base.SetState(s);
		UISprite sp = targetSprite;
		if (sp == null) return;
		string name = s == State.Hover ? hoverSprite : s == State.Pressed ? pressedSprite : s == State.Disabled ? disabledSprite : null;
		if (!string.IsNullOrEmpty(name)) { sp.spriteName = name; mSwapped = true; }
		else if (mSwapped) { sp.spriteName = normal; mSwapped = false; }
	}

	void OnClick()
	{
		if (!isEnabled) return;
		UIButton before = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = before;
	}
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go) { return NGUITools.AddMissingComponent<UIEventListener>(go); }
}

/// <summary>Passes OnClick on to target when onClick is set.</summary>
public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
	public bool onClick;

	void OnClick() { if (onClick && target != null) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public int characterLimit;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText;

	/// <summary>The label's text before any value is set; the label shows it while the value is empty.</summary>
	string defaultText
	{
		get { if (mDefaultText == null && label != null) mDefaultText = label.text; return mDefaultText ?? ""; }
	}

	/// <summary>Setting a different value (cut to characterLimit) shows it on the label and runs onChange.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (value == mValue) return;
			if (mDefaultText == null && label != null) mDefaultText = label.text;
			mValue = value;
			UpdateLabel();
			UIInput before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? defaultText : mValue;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	/// <summary>0..1; a change runs onChange.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UIProgressBar before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	/// <summary>Nothing is drawn, so there is nothing to bring up to date.</summary>
	public void ForceUpdate() { }
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> sActive = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive, mStarted;

	/// <summary>Before Start the value is startsActive; in a group, a toggle is only switched off by
	/// another one of the group turning on, unless optionCanBeNone.</summary>
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	void OnEnable() { sActive.Add(this); }
	void OnDisable() { sActive.Remove(this); }

	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in sActive.ToArray())
				if (t != null && t != this && t.group == group && t.mStarted) t.Set(false);
		mIsActive = state;
		UIToggle before = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = before;
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			UIPopupList before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	GameObject mChild;

	/// <summary>A tap opens the items beside the list ("Drop-down List", a label per item named by its index), a
	/// second tap closes them; a tap on an item chooses it.</summary>
	void OnClick()
	{
		if (mChild != null) { Close(); return; }
		mChild = new GameObject("Drop-down List");
		mChild.transform.parent = transform.parent;
		for (int i = 0; i < items.Count; i++)
		{
			string item = items[i];
			GameObject go = new GameObject(i.ToString());
			go.transform.parent = mChild.transform;
			go.AddComponent<UILabel>().text = item;
			UIEventListener.Get(go).onClick = delegate { value = item; Close(); };
		}
	}

	void Close() { Destroy(mChild); mChild = null; }
}

/// <summary>Keeps the added paragraphs and shows them on textLabel, one a line.</summary>
public class UITextList : MonoBehaviour
{
	public UILabel textLabel;

	readonly List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text);
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
	}

	public void Clear()
	{
		mParagraphs.Clear();
		if (textLabel != null) textLabel.text = "";
	}
}

/// <summary>NGUI's event camera. With no device nothing fires by itself: whoever plays the tap sets
/// hoveredObject/selectedObject, calls onClick and sends the OnClick message.</summary>
public class UICamera : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public static VoidDelegate onClick;
	public static GameObject hoveredObject;
	public static GameObject selectedObject;

	public LayerMask eventReceiverMask = -1;
}
