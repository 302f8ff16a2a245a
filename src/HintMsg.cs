/*
 * Keeps the live hint texts in a list, oldest first; ShowMsg adds one and OnTextDie removes one,
 * and both rerun Layout so that positions always match list order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗中的提示文字: 新提示出现在最下方，旧的依次上移，每条由HintText淡出后回收。
/// </summary>
public class HintMsg
{
	private const string PREFAB_PATH = "UI/Panels/HintText";
	private const string PARENT_PATH = "/ALL_UI/TopUIRoot";
	private const int MAX_COUNT = 5;
	private const int LINE_HEIGHT = 40;
	private const int BASE_Y = 100;

	private static List<HintText> texts = new List<HintText>();

	public static void ShowMsg(string msg)
	{
		// At five texts the oldest is destroyed before the new one is made, so the list never
		// grows past MAX_COUNT.
		if (texts.Count >= MAX_COUNT)
		{
			OnTextDie(texts[0]);
		}
		Transform tr = UIManager.InstantiateToAnyParent(PREFAB_PATH, PARENT_PATH, "HintText");
		if (tr == null)
		{
			return;
		}
		HintText text = tr.GetComponent<HintText>();
		if (text == null)
		{
			text = tr.gameObject.AddComponent<HintText>();
		}
		text.SetText(msg);
		texts.Add(text);
		Layout();
	}

	public static void OnTextDie(HintText text)
	{
		texts.Remove(text);
		if (text != null)
		{
			Object.Destroy(text.gameObject);
		}
		Layout();
	}

	public static void Clear()
	{
		foreach (HintText text in texts)
		{
			if (text != null)
			{
				Object.Destroy(text.gameObject);
			}
		}
		texts.Clear();
	}

	private static void Layout()
	{
		for (int i = 0; i < texts.Count; i++)
		{
			if (texts[i] != null)
			{
				// With three texts, index 0 gets y 180, index 1 gets 140 and the newest gets 100.
				texts[i].SetTextPos(0, BASE_Y + (texts.Count - 1 - i) * LINE_HEIGHT);
			}
		}
	}
}
