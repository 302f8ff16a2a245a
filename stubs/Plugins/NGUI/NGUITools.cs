// Replaces the NGUI plug-in's helpers NGUITools, NGUIMath and NGUIText, written from the game's calls.
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	/// <summary>Whether UI sounds play (the game sets it from its effect volume; nothing is played here).</summary>
	public static bool IsOpen = true;

	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		return comp != null ? comp : go.AddComponent<T>();
	}

	/// <summary>The first T on go or on one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}

public static class NGUIMath
{
	/// <summary>Bounds, in relativeTo's local space, of the rectangles of every widget at or below
	/// relativeTo (inactive ones too when considerInactive); zero bounds when there is none.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, bool considerInactive)
	{
		if (relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in relativeTo.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled) continue;
			Vector4 d = w.drawingDimensions;
			Transform wt = w.transform;
			for (int i = 0; i < 4; ++i)
			{
				Vector3 corner = new Vector3(i < 2 ? d.x : d.z, (i % 2) == 0 ? d.y : d.w, 0f);
				Vector3 p = relativeTo.InverseTransformPoint(wt.TransformPoint(corner));
				if (!any) { min = max = p; any = true; }
				else
				{
					min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
					max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
				}
			}
		}
		return any ? new Bounds((min + max) * 0.5f, max - min) : new Bounds(Vector3.zero, Vector3.zero);
	}
}

public static class NGUIText
{
	static readonly Regex sSymbols = new Regex(
		@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?(?:b|i|u|s|c|sub|sup)|url=[^\]]*|/url)\]");

	/// <summary>The text without its markup: colours [rrggbb] / [rrggbbaa] / [-], [b] [i] [u] [s] [c] [sub] [sup]
	/// and their closings, [url=...] [/url].</summary>
	public static string StripSymbols(string text)
	{
		return text == null ? null : sSymbols.Replace(text, "");
	}
}
