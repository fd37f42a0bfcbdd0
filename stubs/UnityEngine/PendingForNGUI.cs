// Stand-in for Unity engine types the NGUI, HOTween and Spine stand-ins need and the engine
// stand-in does not have yet (Texture, Material, Shader, Font, Camera, Bounds, ScriptableObject). Minimal; to be
// merged with the engine stand-in's own definitions.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { if (source != null) { shader = source.shader; mainTexture = source.mainTexture; } }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = -1;
	}

	public class Font : Object
	{
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T();
		}
	}

	public class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;

		public static Camera main
		{
			get
			{
				foreach (var cam in FindObjectsOfType<Camera>())
				{
					if (cam.CompareTag("MainCamera"))
					{
						return cam;
					}
				}
				return null;
			}
		}
	}

	public struct Bounds
	{
		Vector3 mCenter;
		Vector3 mExtents;

		public Bounds(Vector3 center, Vector3 size)
		{
			mCenter = center;
			mExtents = size * 0.5f;
		}

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public Vector3 size { get { return mExtents * 2f; } set { mExtents = value * 0.5f; } }
		public Vector3 extents { get { return mExtents; } set { mExtents = value; } }
		public Vector3 min { get { return mCenter - mExtents; } }
		public Vector3 max { get { return mCenter + mExtents; } }

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = Vector3.Min(min, point);
			Vector3 hi = Vector3.Max(max, point);
			mCenter = (lo + hi) * 0.5f;
			mExtents = (hi - lo) * 0.5f;
		}
	}
}
