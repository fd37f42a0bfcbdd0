// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, RawImage, Text.
// They hold their values; nothing is drawn. A cross-fade reaches its target alpha at once.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Material graphicMaterial;

		public virtual Color color { get; set; } = Color.white;

		public bool raycastTarget { get; set; } = true;

		public virtual Material material
		{
			get { return graphicMaterial ?? defaultMaterial; }
			set { graphicMaterial = value; }
		}

		public virtual Material defaultMaterial
		{
			get { return null; }
		}

		public virtual Texture mainTexture
		{
			get { return null; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public CanvasRenderer canvasRenderer
		{
			get
			{
				var r = GetComponent<CanvasRenderer>();
				return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
			}
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			canvasRenderer.SetAlpha(alpha);
		}

		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			canvasRenderer.SetColor(targetColor);
		}

		public virtual void SetAllDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetLayoutDirty() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

		float fill = 1f;

		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get; set; }
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public bool preserveAspect { get; set; }

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}

		public override Texture mainTexture
		{
			get { return sprite == null ? null : sprite.texture; }
		}

		public void SetNativeSize()
		{
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);

		public override Texture mainTexture
		{
			get { return texture; }
		}
	}

	public class Text : MaskableGraphic
	{
		string value = "";

		public virtual string text
		{
			get { return value; }
			set { this.value = value ?? ""; }
		}

		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public float lineSpacing { get; set; } = 1f;

		/// <summary>An estimate: half the font size per character on the longest line.</summary>
		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (var line in value.Split('\n'))
				{
					longest = Mathf.Max(longest, line.Length);
				}
				return longest * fontSize * 0.5f;
			}
		}

		public float preferredHeight
		{
			get { return value.Split('\n').Length * fontSize * lineSpacing; }
		}
	}
}
