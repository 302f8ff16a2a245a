// Replaces the NGUI plug-in's layout and scrolling parts (UIGrid, UITable, UIScrollView, UIDragScrollView,
// UICenterOnChild, UIDraggableCamera, UIDragCamera, SpringPosition), written from the game's calls.
// Grids and tables lay their children out for real; scrolling parts keep their state and move transforms.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical, CellSnap }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool sorted;
	public bool hideInactive;
	public bool repositionNow;

	/// <summary>The children that take a cell: active ones only when hideInactive, by name when sorted.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	protected virtual void Start() { Reposition(); }

	protected virtual void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>Cells run along the arrangement's axis (x to the right, y downwards), maxPerLine to a line;
	/// CellSnap rounds each child to its nearest cell.</summary>
	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; ++i)
		{
			Transform c = list[i];
			Vector3 p = c.localPosition;
			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0f) p.x = (float)System.Math.Round(p.x / cellWidth) * cellWidth;
				if (cellHeight > 0f) p.y = (float)System.Math.Round(p.y / cellHeight) * cellHeight;
			}
			else
			{
				int along = maxPerLine > 0 ? i % maxPerLine : i;
				int line = maxPerLine > 0 ? i / maxPerLine : 0;
				if (arrangement == Arrangement.Horizontal) { p.x = along * cellWidth; p.y = -line * cellHeight; }
				else { p.x = line * cellWidth; p.y = -along * cellHeight; }
			}
			c.localPosition = p;
		}
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>Children sit in rows of `columns` (one column when 0), each column as wide and each row as
	/// tall as its biggest child's widget bounds, with padding on every side.</summary>
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int cols = columns > 0 ? columns : 1;
		int rows = (list.Count + cols - 1) / cols;
		Bounds[] b = new Bounds[list.Count];
		float[] colW = new float[cols];
		float[] rowH = new float[rows];
		for (int i = 0; i < list.Count; ++i)
		{
			b[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], !hideInactive);
			colW[i % cols] = Mathf.Max(colW[i % cols], b[i].size.x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], b[i].size.y);
		}
		for (int i = 0; i < list.Count; ++i)
		{
			int col = i % cols, row = i / cols;
			float x = 0f, y = 0f;
			for (int k = 0; k < col; ++k) x += colW[k] + padding.x * 2f;
			for (int k = 0; k < row; ++k) y += rowH[k] + padding.y * 2f;
			Vector3 p = list[i].localPosition;
			p.x = x + padding.x - b[i].min.x;
			p.y = direction == Direction.Down ? -y - padding.y - b[i].max.y : y + padding.y - b[i].min.y;
			list[i].localPosition = p;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	/// <summary>Moves the view and shifts the panel's clip window back by the same amount, so the
	/// content slides under a window that stays put.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		UIPanel p = panel;
		if (p == null) return;
		Vector2 co = p.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		p.clipOffset = co;
	}

	/// <summary>Brings the content's left (horizontal) and/or top (vertical) edge to the clip window's edge.</summary>
	public void ResetPosition()
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, false);
		if (b.size == Vector3.zero) return;
		Vector4 clip = p.finalClipRegion;
		Vector3 d = Vector3.zero;
		if (movement != Movement.Vertical) d.x = clip.x - clip.z * 0.5f - b.min.x;
		if (movement != Movement.Horizontal) d.y = clip.y + clip.w * 0.5f - b.max.y;
		MoveRelative(d);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
}

public class UIDraggableCamera : MonoBehaviour
{
	public Vector2 scale = Vector2.one;
	public float scrollWheelFactor;

	/// <summary>Moves the camera at once by delta × scrollWheelFactor along scale.</summary>
	public void Scroll(float delta)
	{
		if (!enabled) return;
		float d = delta * scrollWheelFactor;
		transform.localPosition = transform.localPosition + new Vector3(scale.x * d, scale.y * d, 0f);
	}
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

/// <summary>Pulls the transform towards target each frame (faster with more strength), then turns itself off.</summary>
public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		float k = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 cur = transform.localPosition;
		Vector3 next = cur + (target - cur) * k;
		bool done = (next - target).sqrMagnitude < 0.01f;
		transform.localPosition = done ? target : next;
		if (done) enabled = false;
	}
}
