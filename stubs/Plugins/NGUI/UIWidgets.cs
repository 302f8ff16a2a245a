// Replaces the NGUI plug-in's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel,
// UIStretch, UIViewport), written from the game's calls. Nothing is drawn: they keep the state the game
// sets and reads (text, colour, alpha, size, depth, clip region).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	public abstract float alpha { get; set; }

	/// <summary>Anchors are kept, not laid out: nothing to recompute.</summary>
	public void ResetAndUpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;
	int mWidth = 100, mHeight = 100, mDepth;
	Pivot mPivot = Pivot.Center;

	public bool autoResizeBoxCollider;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; ResizeCollider(); } }
	public int width { get { return mWidth; } set { mWidth = value; ResizeCollider(); } }
	public int height { get { return mHeight; } set { mHeight = value; ResizeCollider(); } }

	/// <summary>Pivot as a fraction of the size: (0,0) bottom-left, (1,1) top-right.</summary>
	internal Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	/// <summary>The widget's rectangle in its own local space: x0, y0, x1, y1.</summary>
	internal Vector4 drawingDimensions
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; ResizeCollider(); }

	/// <summary>No art to measure: the widget keeps its size.</summary>
	public virtual void MakePixelPerfect() { }

	/// <summary>Nothing is laid out on a screen, so anchoring changes nothing.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top) { }

	void ResizeCollider()
	{
		if (!autoResizeBoxCollider) return;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector4 d = drawingDimensions;
		box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, box.center.z);
		box.size = new Vector3(d.z - d.x, d.w - d.y, box.size.z);
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	string mText = "";
	Overflow mOverflow = Overflow.ShrinkContent;

	public int fontSize = 16;
	public Color effectColor = Color.black;
	public bool applyGradient;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; FitText(); }
	}

	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; FitText(); } }

	/// <summary>Resizing overflows size the label from its text: a wide (non-ASCII) character takes
	/// fontSize, others half of it, one line per '\n'.</summary>
	void FitText()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		string[] lines = NGUIText.StripSymbols(mText).Split('\n');
		float w = 0f;
		foreach (string line in lines)
		{
			float lw = 0f;
			foreach (char c in line) lw += c > 0x7f ? fontSize : fontSize * 0.5f;
			w = Mathf.Max(w, lw);
		}
		if (mOverflow == Overflow.ResizeFreely) width = Mathf.Max(2, Mathf.CeilToInt(w));
		height = Mathf.Max(2, lines.Length * fontSize);
	}
}

public class UISprite : UIWidget
{
	float mFill = 1f;

	public UIAtlas atlas;
	public string spriteName;

	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	float mAlpha = 1f;
	Vector2 mClipOffset;

	public int depth;
	public int startingRenderQueueOffset;
	public Vector4 baseClipRegion;
	public OnClippingMoved onClipMove;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	/// <summary>Moving the clip window tells onClipMove.</summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	/// <summary>Clip centre (x, y) and size (z, w) in local space; without a clip region, the screen.</summary>
	internal Vector4 finalClipRegion
	{
		get
		{
			return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y,
				baseClipRegion.z > 0f ? baseClipRegion.z : Screen.width, baseClipRegion.w > 0f ? baseClipRegion.w : Screen.height);
		}
	}

	public float width { get { return finalClipRegion.z; } }
	public float height { get { return finalClipRegion.w; } }

	/// <summary>Clip corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 c = finalClipRegion;
			float x0 = c.x - c.z * 0.5f, y0 = c.y - c.w * 0.5f, x1 = x0 + c.z, y1 = y0 + c.w;
			Transform t = transform;
			return new Vector3[] {
				t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}

	/// <summary>Nothing is drawn, so there is nothing to rebuild.</summary>
	public void Refresh() { }
}

public class UIStretch : MonoBehaviour
{
}

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
}
