/*
 * Shows one story dialog at a time under TopUIRoot and tracks it in dialogTr. InitFBWnd looks up
 * the content text for a dialog id and passes it to ShowMMDialog. ShowMMDialog replaces any open
 * dialog, sets the text, sends Bg clicks to clickCb and shows Jump only when a jump callback is
 * given.
 */
using UnityEngine;

/// <summary>
/// 战斗中的剧情对话框: 点击对话框进入下一句，跳过按钮结束剧情。
/// 副本剧情的文字取自FBDialog表的content列。
/// </summary>
public class FightDialog
{
	private const string PREFAB_PATH = "UI/Panels/Fight/FightDialog";
	private const string PARENT_PATH = "/ALL_UI/TopUIRoot";
	private static Transform dialogTr = null;

	public static void InitFBWnd(UIEventManager.UIEventCallback jumpCb, System.Action clickCb, string dialogId)
	{
		object text = ConfigMgr.GetValue("FBDialog", dialogId, "content");
		// A missing content value shows an empty dialog instead of failing.
		ShowMMDialog(jumpCb, clickCb, text == null ? string.Empty : text.ToString());
	}

	public static void ShowMMDialog(UIEventManager.UIEventCallback jumpCb, System.Action clickCb, string dialog)
	{
		// Destroys any previous dialog first, so only one exists at a time.
		Clear();
		dialogTr = UIManager.InstantiateToAnyParent(PREFAB_PATH, PARENT_PATH, "FightDialog");
		if (dialogTr == null)
		{
			return;
		}
		dialogTr.Find("Text").GetComponent<UILabel>().text = dialog;
		UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(dialogTr.Find("Bg")), delegate(object args)
		{
			// A null clickCb makes the background click do nothing.
			if (clickCb != null)
			{
				clickCb();
			}
		}, null, -1);
		Transform jump = dialogTr.Find("Jump");
		if (jump != null)
		{
			// Jump is hidden without a callback, so no skip can be clicked.
			jump.gameObject.SetActive(jumpCb != null);
			if (jumpCb != null)
			{
				UIEventManager.RegisterClickEvent(UtilUnity.GetFullPath(jump), jumpCb, null, -1);
			}
		}
	}

	public static void Clear()
	{
		if (dialogTr != null)
		{
			Object.Destroy(dialogTr.gameObject);
			dialogTr = null;
		}
	}
}
