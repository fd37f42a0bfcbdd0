// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, RawImage, Text.
// They hold their values; nothing is drawn. A cross-fade reaches its target alpha at once.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Material graphicMaterial;

		public virtual Color color { get; set; } = Color.white;

		public virtual Material material
		{
			get { return graphicMaterial; }
			set { graphicMaterial = value; }
		}

		public virtual Texture mainTexture
		{
			get { return null; }
		}

		public CanvasRenderer canvasRenderer
		{
			get
			{
				var r = GetComponent<CanvasRenderer>();
				// The CanvasRenderer is added on first use here; Unity's Graphic requires one and
				// adds it together with the Graphic.
				return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
			}
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			canvasRenderer.SetAlpha(alpha);
		}

		public virtual void SetMaterialDirty() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		float fill = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}

		public override Texture mainTexture
		{
			get { return sprite == null ? null : sprite.texture; }
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }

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

		public int fontSize { get; set; } = 14;
		public bool supportRichText { get; set; } = true;
	}
}
