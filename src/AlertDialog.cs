/*
 * Shows one shared modal alert with a title, a message, one or two buttons and a style sprite, all
 * through static members. ActiveAlert finds or creates the dialog object once and caches its
 * labels. ShowDialog fills it through SetAlertData and fades it in. The button handlers run Close
 * and then the stored callback. The request on screen is kept in showValue so that an identical
 * request is ignored while it shows, and CloseAlert or Clear resets it. The Show* helpers build
 * common prompts and pass them to ShowDialog.
 */
using System;
using System.Collections.Generic;
using Sword;
using UnityEngine;

public class AlertDialog
{
	/// <summary>
	/// isSure is true from the first button and false from the second; args is the value stored
	/// when the dialog was shown.
	/// </summary>
	public delegate void Control(bool isSure, object args);

	/// <summary>
	/// Snapshot of one dialog request, used to tell whether a new request repeats the one on
	/// screen.
	/// </summary>
	public class ShowValue : IComparable<AlertDialog.ShowValue>
	{
		public AlertDialog.Control callback;
		
		public object args;

		public string[] btnNames;
		
		public string title;

		public string msg;
		/// <summary>
		/// Works only as an equality test: it returns 0 when callback, args, title, message and
		/// button names all match, otherwise 1, and never a negative value. args is compared by
		/// reference, title and message by string value.
		/// </summary>
		public int CompareTo(AlertDialog.ShowValue other)
		{
			if (other == null)
			{
				return 1;
			}
			if (other.callback != this.callback)
			{
				return 1;
			}
			if (other.args != this.args)
			{
				return 1;
			}
			if (other.title != this.title)
			{
				return 1;
			}
			if (other.msg != this.msg)
			{
				return 1;
			}
			if (!UtilString.CompareStrs(other.btnNames, this.btnNames))
			{
				return 1;
			}
			return 0;
		}
		public ShowValue(AlertDialog.Control mcallback, object margs, string mtitle, string mmsg, string[] mbtnNames)
		{
			this.callback = mcallback;
			this.args = margs;
			this.title = mtitle;
			this.msg = mmsg;
			this.btnNames = mbtnNames;
		}
	}

	public enum Style
	{
		Welcome,
		UnEnough,
		Pay,
		Error,
		BeAttack
	}

	/// <summary>
	/// Every Style value has an entry here, so the lookup in SetAlertData finds a sprite for any
	/// declared style.
	/// </summary>
	private static readonly Dictionary<AlertDialog.Style, string> dicSpriteName = new Dictionary<AlertDialog.Style, string>
	{
		{
			AlertDialog.Style.Welcome,
			"1"
		},
		{
			AlertDialog.Style.BeAttack,
			"2"
		},
		{
			AlertDialog.Style.Error,
			"3"
		},
		{
			AlertDialog.Style.UnEnough,
			"4"
		},
		{
			AlertDialog.Style.Pay,
			"5"
		}
	};

	private static UILabel Msg = null;

	private static UILabel Title = null;

	private static UILabel BtSureLabel = null;

	private static UILabel BtCancelLabel = null;

	private static UISprite sprite = null;

	private static Transform alertTr = null;

	private static Transform rootAlertTr = null;

	private static Transform content = null;

	/// <summary>
	/// The request currently on screen, checked by ShowDialog and isShowing; it starts with all
	/// fields null.
	/// </summary>
	public static AlertDialog.ShowValue showValue = new AlertDialog.ShowValue(null, null, null, null, null);

	/// <summary>
	/// False only after ShowDialogNoClose, so the buttons run their callback without closing;
	/// CloseAlert and Clear set it back to true.
	/// </summary>
	private static bool isNeedClose = true;

	public static bool IsConfirm
	{
		get;
		set;
	}

	/// <summary>
	/// Null before ActiveAlert has cached the label, and also once that label is destroyed, through
	/// Unity's object truth test.
	/// </summary>
	public static Transform ConfirmButton
	{
		get
		{
			return AlertDialog.BtSureLabel ? AlertDialog.BtSureLabel.transform.parent : null;
		}
	}

	public static Transform CancelButton
	{
		get
		{
			return AlertDialog.BtCancelLabel ? AlertDialog.BtCancelLabel.transform.parent : null;
		}
	}

	/// <summary>
	/// isNeedClose is cleared after ShowDialog returns, even when ShowDialog ignored the request as
	/// a repeat.
	/// </summary>
	public static void ShowDialogNoClose(AlertDialog.Control callback, object args, string title, string msg, string[] btnNames, AlertDialog.Style style)
	{
		AlertDialog.ShowDialog(callback, args, title, msg, btnNames, style);
		AlertDialog.isNeedClose = false;
	}

	public static void ShowDialog(AlertDialog.Control callback, object args, string title, string msg, string[] btnNames, AlertDialog.Style style)
	{
		AlertDialog.ShowValue showValue = new AlertDialog.ShowValue(callback, args, title, msg, btnNames);
		// A request equal to the stored one stops here, so repeating the same call while it shows
		// does not restart the fade.
		if (showValue.CompareTo(AlertDialog.showValue) == 0)
		{
			return;
		}
		AlertDialog.ActiveAlert(true);
		AlertDialog.SetAlertData(callback, args, title, msg, btnNames, style);
		// The panel starts fully transparent and fades to opaque over 0.2 seconds; the bg sprite
		// is held at 0.7 alpha.
		AlertDialog.alertTr.gameObject.GetComponent<UIPanel>().alpha = 0f;
		AlertDialog.alertTr.Find("bg").gameObject.GetComponent<UISprite>().alpha = 0.7f;
		TweenAlpha.Begin(AlertDialog.alertTr.gameObject, 0.2f, 1f);
		// Close collapses Main to a y scale of 0.01, so the scale is reset and that tween is
		// stopped in case the previous dialog was still closing.
		AlertDialog.alertTr.Find("Main").localScale = new Vector3(1f, 1f, 1f);
		if (AlertDialog.alertTr.Find("Main").gameObject.GetComponent<TweenScale>() != null)
		{
			AlertDialog.alertTr.Find("Main").gameObject.GetComponent<TweenScale>().enabled = false;
		}
		// Drops any CloseAlert queued by an earlier Close; otherwise a dialog shown during the
		// close fade would be hidden and reset when that fade ended.
		AlertDialog.alertTr.gameObject.GetComponent<TweenAlpha>().onFinished.Clear();
	}

	/// <summary>
	/// Keeps the stored request in step with the label, so a later ShowDialog with the new text
	/// still counts as a repeat; null or empty text is ignored.
	/// </summary>
	public static void setMsg(string msg)
	{
		if (AlertDialog.alertTr == null || string.IsNullOrEmpty(msg))
		{
			return;
		}
		if (AlertDialog.Msg != null)
		{
			if (AlertDialog.showValue != null)
			{
				AlertDialog.showValue.msg = msg;
			}
			AlertDialog.Msg.text = msg;
		}
	}

	public static void setTitle(string title)
	{
		if (AlertDialog.alertTr == null || string.IsNullOrEmpty(title) || AlertDialog.rootAlertTr == null)
		{
			return;
		}
		if (AlertDialog.rootAlertTr != null && !AlertDialog.rootAlertTr.gameObject.activeSelf)
		{
			return;
		}
		if (AlertDialog.Title != null)
		{
			if (AlertDialog.showValue != null)
			{
				AlertDialog.showValue.title = title;
			}
			AlertDialog.Title.text = title;
		}
	}

	/// <summary>
	/// Replaces only the stored callback, not the title, under the same conditions as the string
	/// overload.
	/// </summary>
	public static void setTitle(AlertDialog.Control callback)
	{
		if (AlertDialog.alertTr == null || AlertDialog.rootAlertTr == null)
		{
			return;
		}
		if (AlertDialog.rootAlertTr != null && !AlertDialog.rootAlertTr.gameObject.activeSelf)
		{
			return;
		}
		if (AlertDialog.showValue != null)
		{
			AlertDialog.showValue.callback = callback;
		}
	}

	public static void InitAlert()
	{
		AlertDialog.ActiveAlert(false);
	}

	/// <summary>
	/// The camera flag is set first on each call, even when the dialog object cannot be found. With
	/// nothing cached, the dialog is looked up by path and created from the prefab path when it is
	/// absent, then its labels, content and sprite are cached. Later calls only toggle the cached
	/// object.
	/// </summary>
	public static void ActiveAlert(bool active)
	{
		Singleton<CameraManager>.Instance.ErrorCameraEnable = active;
		if (AlertDialog.alertTr != null)
		{
			AlertDialog.alertTr.gameObject.SetActive(active);
			return;
		}
		AlertDialog.alertTr = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog");
		if (AlertDialog.alertTr == null)
		{
			string childName = UtilString.GetChildName("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog");
			AlertDialog.alertTr = UIManager.GetOrCreateUIForAnyParent(UtilString.GetParentPath("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog"), childName, AlertDialog.GetPrefabPath(childName));
		}
		if (AlertDialog.alertTr != null)
		{
			AlertDialog.alertTr.gameObject.SetActive(active);
			AlertDialog.alertTr.localScale = new Vector3(1f, 1f, 1f);
			AlertDialog.Msg = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/Msg").GetComponent<UILabel>();
			AlertDialog.Title = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/Title").GetComponent<UILabel>();
			AlertDialog.BtSureLabel = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtSure/Label").GetComponent<UILabel>();
			AlertDialog.BtCancelLabel = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content/BtCancel/Label").GetComponent<UILabel>();
			AlertDialog.content = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Content");
			AlertDialog.sprite = UIManager.GetUITransformForAnyRoot("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog/Main/Sprite").GetComponent<UISprite>();
		}
		else
		{
			UtilLog.LogError("加载资源找不到");
		}
	}

	/// <summary>
	/// With exactly one name, only the sure button shows, at x 13.4. With two, both show, and the
	/// sure button sits at x 73.5. Any other length leaves the buttons as the previous dialog left
	/// them. For example, {"OK"} gives IsConfirm false and hides cancel.
	/// </summary>
	public static void SetAlertData(AlertDialog.Control callback, object args, string title, string msg, string[] btnNames, AlertDialog.Style style)
	{
		// Null names leave the labels and the stored request unchanged.
		if (btnNames == null)
		{
			UtilLog.LogError("没有设置button的名字！");
			return;
		}
		AlertDialog.IsConfirm = (btnNames.Length > 1);
		AlertDialog.showValue = new AlertDialog.ShowValue(callback, args, title, msg, btnNames);
		AlertDialog.Msg.text = msg;
		AlertDialog.Title.text = title;
		if (btnNames.Length == 1)
		{
			AlertDialog.BtSureLabel.text = btnNames[0];
			AlertDialog.BtSureLabel.transform.parent.gameObject.SetActive(true);
			AlertDialog.BtSureLabel.transform.parent.localPosition = new Vector3(13.4f, AlertDialog.BtSureLabel.transform.parent.localPosition.y, AlertDialog.BtSureLabel.transform.parent.localPosition.z);
			AlertDialog.BtCancelLabel.transform.parent.gameObject.SetActive(false);
		}
		else if (btnNames.Length == 2)
		{
			AlertDialog.BtSureLabel.text = btnNames[0];
			AlertDialog.BtCancelLabel.text = btnNames[1];
			AlertDialog.BtSureLabel.transform.parent.localPosition = new Vector3(73.5f, AlertDialog.BtSureLabel.transform.parent.localPosition.y, AlertDialog.BtSureLabel.transform.parent.localPosition.z);
			AlertDialog.BtSureLabel.transform.parent.gameObject.SetActive(true);
			AlertDialog.BtCancelLabel.transform.parent.gameObject.SetActive(true);
		}
		if (AlertDialog.dicSpriteName.ContainsKey(style))
		{
			AlertDialog.sprite.spriteName = AlertDialog.dicSpriteName[style];
			AlertDialog.sprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Close only starts a 0.1 second fade, so the callback runs while showValue still holds this
	/// dialog's args. A dialog shown from inside the callback survives, because ShowDialog clears
	/// the pending CloseAlert.
	/// </summary>
	public static void OnSureBtClick(UIEventSender evt)
	{
		if (AlertDialog.isNeedClose)
		{
			AlertDialog.Close();
		}
		if (AlertDialog.showValue.callback != null)
		{
			AlertDialog.showValue.callback(true, AlertDialog.showValue.args);
		}
	}

	public static void OnCancelBtClick(UIEventSender evt)
	{
		if (AlertDialog.isNeedClose)
		{
			AlertDialog.Close();
		}
		if (AlertDialog.showValue.callback != null)
		{
			AlertDialog.showValue.callback(false, AlertDialog.showValue.args);
		}
	}

	/// <summary>
	/// Fades to transparent over 0.1 seconds, squashes Main vertically and queues CloseAlert for
	/// the end of the fade; does nothing before the dialog exists.
	/// </summary>
	public static void Close()
	{
		if (AlertDialog.alertTr == null)
		{
			return;
		}
		AlertDialog.alertTr.gameObject.GetComponent<TweenAlpha>().onFinished.Clear();
		TweenAlpha.Begin(AlertDialog.alertTr.gameObject, 0.1f, 0f).onFinished.Add(new EventDelegate(new EventDelegate.Callback(AlertDialog.CloseAlert)));
		TweenScale.Begin(AlertDialog.alertTr.Find("Main").gameObject, 0.1f, new Vector3(1f, 0.01f, 1f));
	}

	/// <summary>
	/// Resets the stored request to a null callback and empty texts, so the same dialog can be
	/// shown again, and restores closing on click.
	/// </summary>
	private static void CloseAlert()
	{
		AlertDialog.ActiveAlert(false);
		AlertDialog.showValue = new AlertDialog.ShowValue(null, null, string.Empty, string.Empty, null);
		AlertDialog.Title.text = string.Empty;
		AlertDialog.Msg.text = string.Empty;
		AlertDialog.isNeedClose = true;
	}

	/// <summary>
	/// Nulls the cached labels, alertTr and rootAlertTr, so the next ActiveAlert looks the dialog
	/// up or creates it again.
	/// </summary>
	public static void Clear()
	{
		if (AlertDialog.rootAlertTr != null)
		{
			GameObjectUtil.DestroySelf(AlertDialog.rootAlertTr.gameObject);
		}
		AlertDialog.Msg = null;
		AlertDialog.Title = null;
		AlertDialog.BtSureLabel = null;
		AlertDialog.BtCancelLabel = null;
		AlertDialog.alertTr = null;
		AlertDialog.rootAlertTr = null;
		AlertDialog.showValue = new AlertDialog.ShowValue(null, null, string.Empty, string.Empty, null);
		AlertDialog.isNeedClose = true;
	}

	public static bool isShowing(AlertDialog.ShowValue showV)
	{
		return AlertDialog.showValue.CompareTo(showV) == 0;
	}

	/// <summary>
	/// For "AlertDialog" this gives "UI/Panels/AlertPanel/AlertDialog".
	/// </summary>
	public static string GetPrefabPath(string panelName)
	{
		return string.Format("UI/Panels/AlertPanel/{0}", panelName);
	}

	public static void Warning(string title, string msg)
	{
		AlertDialog.ShowDialog(null, null, title, msg, new string[]
		{
			"确定"
		}, AlertDialog.Style.Error);
	}

	/// <summary>
	/// gold is passed as args, so the callback receives the amount as a boxed int.
	/// </summary>
	public static void ShowPayGold(AlertDialog.Control callback, int gold)
	{
		string msg = string.Format("确定花费{0}军费吗？", UtilString.FormatGreen(gold.ToString()));
		AlertDialog.ShowDialog(callback, gold, "提示", msg, new string[]
		{
			"确定",
			"取消"
		}, AlertDialog.Style.Pay);
	}

	public static void ShowLessGold(int gold)
	{
		AlertDialog.ShowDialog(new AlertDialog.Control(AlertDialog.OnRecharge), null, "提示", string.Format("您的军费不足{0}！", UtilString.FormatRed(gold.ToString())), new string[]
		{
			"去充值",
			"取消"
		}, AlertDialog.Style.UnEnough);
	}

	/// <summary>
	/// cost is read index by index against the player's Res and the four-entry name table, so it
	/// needs at most four entries and no more than Res has. Each shortfall is appended as
	/// name:amount with no separator: cost {100, 0} and Res {40, 10} give the first name followed
	/// by :60. The gold figure is computed from the whole cost.
	/// </summary>
	public static void ShowLessRes(AlertDialog.Control callback, int[] cost, string fromView = null)
	{
		int[] res = Singleton<RoleModel>.Instance.RoleInfo.Res;
		string[] array = new string[]
		{
			"水晶",
			"天然气",
			"军费",
			"暗物质"
		};
		string text = string.Empty;
		for (int i = 0; i < cost.Length; i++)
		{
			if (cost[i] > res[i])
			{
				text += string.Format("{0}:{1}", array[i], cost[i] - res[i]);
			}
		}
		int goldByRes = UtilMath.GetGoldByRes(cost);
		string msg = string.Format("您的资源不足！是否使用{0}军费兑换资源（{1}）？", UtilString.FormatRed(goldByRes.ToString()), text);
		AlertDialog.ShowDialog(callback, null, "提示", msg, new string[]
		{
			"确定",
			"取消"
		}, AlertDialog.Style.Pay);
	}

	public static void ShowTime2Gold(AlertDialog.Control callback, int gold)
	{
		string msg = string.Format("确定花费{0}军费立即吗？", UtilString.FormatGreen(gold.ToString()));
		AlertDialog.ShowDialog(callback, null, "提示", msg, new string[]
		{
			"确定",
			"取消"
		}, AlertDialog.Style.Pay);
	}

	public static void ShowResCapactiyEnough(AlertDialog.Control callback)
	{
		string msg = "你的资源超出容量上限，获得不了对应的资源，是否继续进攻";
		AlertDialog.ShowDialog(callback, null, "提示", msg, new string[]
		{
			"确定",
			"取消"
		}, AlertDialog.Style.Pay);
	}

	public static void OnRecharge(bool isSure, object data)
	{
		if (isSure)
		{
			Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.VipCtrl);
		}
	}

	/// <summary>
	/// Only the first button runs callback. The wrapper is a new closure on each call, so
	/// ShowDialog never treats two ShowConfirm calls as repeats.
	/// </summary>
	public static void ShowConfirm(Action callback, string tip)
	{
		AlertDialog.ShowDialog(delegate(bool isSure, object param)
		{
			if (isSure)
			{
				callback();
			}
		}, null, "提示", tip, new string[]
		{
			"确定",
			"取消"
		}, AlertDialog.Style.Pay);
	}
}
