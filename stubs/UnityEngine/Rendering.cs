// Stand-in for Unity's rendering types: Camera, Screen, Canvas, CanvasGroup, CanvasRenderer,
// Renderer (+Sprite/Mesh/LineRenderer), Material, Shader, Texture(2D), RenderTexture, Sprite, Font,
// Graphics, SystemInfo, lightmaps and RectTransformUtility. Nothing is drawn: these hold their
// values, and the camera maps points with a plain orthographic projection over Screen's size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// The screen is 1280 by 720 until set; these setters exist only here, since Screen.width
		/// and height are read-only in Unity.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		static readonly List<Camera> cameras = new List<Camera>();

		public static Camera main
		{
			get
			{
				foreach (var c in cameras)
				{
					if (c && c.isActiveAndEnabled && c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		void OnEnable()
		{
			cameras.Add(this);
		}

		void OnDisable()
		{
			cameras.Remove(this);
		}

		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = Color.black;
		public RenderTexture targetTexture { get; set; }

		float PixelWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		float PixelHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		/// <summary>
		/// This is always an orthographic mapping that ignores the camera's rotation and
		/// fieldOfView; Unity projects in perspective when the camera is not orthographic.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var d = position - transform.position;
			float h = orthographicSize * 2f, w = h * PixelWidth / PixelHeight;
			return new Vector3(d.x / w + 0.5f, d.y / h + 0.5f, d.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = orthographicSize * 2f, w = h * PixelWidth / PixelHeight;
			return transform.position + new Vector3((position.x - 0.5f) * w, (position.y - 0.5f) * h, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			return new Vector3(v.x * PixelWidth, v.y * PixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / PixelWidth, position.y / PixelHeight, position.z));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
		}

		/// <summary>
		/// The ray here always points along world +z; Unity's ray follows the camera's own facing.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
		}
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		Camera camera;

		/// <summary>The scene's UI camera: a placeholder until the game sets one.</summary>
		public Camera worldCamera
		{
			// Unity gives null for a canvas with no camera set; here a placeholder camera is made
			// on first read.
			get { return camera ?? (camera = Placeholders.Child("Camera", this).AddComponent<Camera>()); }
			set { camera = value; }
		}
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public bool isRootCanvas
		{
			get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; }
		}
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public class CanvasRenderer : Component
	{
		float alpha = 1f;

		public void SetAlpha(float alpha)
		{
			this.alpha = alpha;
		}

		public float GetAlpha()
		{
			return alpha;
		}

	}

	public class Renderer : Component
	{
		Material[] shared;
		object sharedOwner;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int lightmapIndex { get; set; } = -1;

		public bool isVisible
		{
			// This is true whenever the renderer is enabled and active; Unity's isVisible means
			// some camera actually sees the renderer.
			get { return enabled && gameObject.activeInHierarchy; }
		}

		/// <summary>The renderer's own materials (one blank material until set); copies made by Instantiate get their own.</summary>
		public Material[] materials
		{
			get
			{
				if (sharedOwner != this)
				{
					shared = shared == null ? new[] { new Material((Shader)null) } : Array.ConvertAll(shared, m => m == null ? null : new Material(m));
					sharedOwner = this;
				}
				return shared;
			}
			set
			{
				shared = value;
				sharedOwner = this;
			}
		}

		public Material material
		{
			get { var m = materials; return m.Length > 0 ? m[0] : null; }
			set { materials = new[] { value }; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// This stores nothing; Unity keeps the line's positions.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
		}

		public void SetColors(Color start, Color end)
		{
		}
	}

	public class Shader : Object
	{
		/// <summary>A shader by name; there are no shader files here, so any name gives a blank shader of that name.</summary>
		public static Shader Find(string name)
		{
			// Unity gives null for a name it does not know.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		/// <summary>A blank material, as a scene's or prefab's material reference is in the placeholders.</summary>
		Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			properties = new Dictionary<string, object>(source.properties);
			name = source.name;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		T Get<T>(string name, T fallback)
		{
			object v;
			return properties.TryGetValue(name, out v) && v is T t ? t : fallback;
		}

		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetColor(string name, Color value) { properties[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }

		internal override Object CloneObject(Dictionary<Object, Object> map)
		{
			var clone = new Material(this);
			map[this] = clone;
			return clone;
		}
	}

	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public static Texture2D whiteTexture { get; } = new Texture2D(4, 4);
	}

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int anisoLevel { get; set; }
		public bool generateMips { get; set; }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			// This always makes a new texture; Unity hands out pooled textures, which
			// ReleaseTemporary returns to the pool, while here that call does nothing.
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
	}

	public class Font : Object
	{
	}

	public static class Graphics
	{
		/// <summary>
		/// Nothing is copied into dest here; Unity renders source into it, through mat when one is
		/// given.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}

	public static class SystemInfo
	{
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
		{
			// This is always true here; Unity answers for the actual graphics device.
			return true;
		}
	}

	public class LightmapData
	{
		public Texture2D lightmapColor { get; set; }
		public Texture2D lightmapDir { get; set; }
		public Texture2D lightmapFar { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		}

		/// <summary>The screen point on the rectangle's plane (z of the rectangle); true when it lies on the plane.</summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			var z = rect == null ? 0f : rect.position.z;
			worldPoint = cam == null ? new Vector3(screenPoint.x, screenPoint.y, z) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, z));
			worldPoint.z = z;
			// This is always true here; Unity returns false when the screen point's ray misses the
			// rectangle's plane.
			return true;
		}
	}
}
