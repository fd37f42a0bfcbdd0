// Stand-in for NGUI 3.x widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIAtlas):
// they hold the state the game sets and reads; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }

	public void SetAnchor(Transform t)
	{
		leftAnchor.target = t;
		rightAnchor.target = t;
		topAnchor.target = t;
		bottomAnchor.target = t;
	}

	public void SetAnchor(GameObject go)
	{
		SetAnchor(go == null ? null : go.transform);
	}
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth;

	public virtual Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public virtual Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>
	/// Width and height take any value here, while NGUI's setters clamp them to the widget's
	/// minimum size.
	/// </summary>
	public virtual int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public virtual Texture mainTexture
	{
		get { return null; }
		set { }
	}

	public bool isVisible
	{
		get { return enabled && mColor.a > 0.001f && gameObject.activeInHierarchy; }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	public virtual void MakePixelPerfect() { }

	/// <summary>
	/// Does nothing here, while NGUI flags the widget so that its panel rebuilds the geometry on
	/// the next update.
	/// </summary>
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize { get; set; } = 16;
	public bool multiLine { get; set; } = true;
	public bool supportEncoding { get; set; } = true;
	public int maxLineCount { get; set; }
	public Overflow overflowMethod { get; set; }
	public Font trueTypeFont { get; set; }
	public UIFont bitmapFont { get; set; }
	public Color effectColor { get; set; } = Color.black;

	public void Invalidate(bool includeChildren) { }

	public void ProcessText() { }
}

public class UIFont : MonoBehaviour
{
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced,
	}

	public Type type { get; set; }
	public float fillAmount { get; set; } = 1f;
	public bool invert { get; set; }
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
	Texture mTexture;

	public override Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Material material { get; set; }
	public Shader shader { get; set; }
	public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial { get; set; }
	public Texture texture { get { return spriteMaterial == null ? null : spriteMaterial.mainTexture; } }
	/// <summary>
	/// Always an empty list here, since this atlas holds no sprites; NGUI's returns the names of
	/// the sprites in the atlas.
	/// </summary>
	public List<string> GetListOfSprites() { return new List<string>(); }
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth { get; set; }
	public int sortingOrder { get; set; }
	public int startingRenderQueue { get; set; } = 3000;
	public Vector2 clipOffset { get; set; }
	public Vector4 baseClipRegion { get; set; } = new Vector4(0f, 0f, 300f, 200f);

	public float width { get { return baseClipRegion.z; } }
	public float height { get { return baseClipRegion.w; } }

	public bool IsVisible(UIWidget w)
	{
		return w != null && w.isVisible;
	}

	/// <summary>Whether the quad of four world points overlaps the panel's clip region.</summary>
	public bool IsVisible(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
	{
		var t = transform;
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		foreach (var w in new[] { a, b, c, d })
		{
			var p = t.InverseTransformPoint(w);
			minX = Mathf.Min(minX, p.x);
			minY = Mathf.Min(minY, p.y);
			maxX = Mathf.Max(maxX, p.x);
			maxY = Mathf.Max(maxY, p.y);
		}
		var clip = baseClipRegion;
		float cx = clip.x + clipOffset.x, cy = clip.y + clipOffset.y;
		float hw = clip.z * 0.5f, hh = clip.w * 0.5f;
		return maxX >= cx - hw && minX <= cx + hw && maxY >= cy - hh && minY <= cy + hh;
	}

	public void Refresh() { }
}
