// Stand-in for Unity's physics types: colliders hold their settings; there is no
// physics world here, so ray casts and overlap tests find nothing. Ray, Plane and Bounds do their
// plain geometry.
using System;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public struct Ray
	{
		Vector3 dir;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			dir = direction.normalized;
		}

		public Vector3 origin { get; set; }

		public Vector3 direction
		{
			get { return dir; }
			set { dir = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return origin + dir * distance;
		}
	}

	public struct Plane
	{
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		public Vector3 normal { get; set; }
		public float distance { get; set; }

		public bool Raycast(Ray ray, out float enter)
		{
			float a = Vector3.Dot(ray.direction, normal);
			float num = -Vector3.Dot(ray.origin, normal) - distance;
			if (Mathf.Approximately(a, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = num / a;
			return enter > 0f;
		}
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }

		public Vector3 size
		{
			get { return extents * 2f; }
			set { extents = value * 0.5f; }
		}

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = Vector3.Min(min, point);
			Vector3 hi = Vector3.Max(max, point);
			center = (lo + hi) * 0.5f;
			extents = (hi - lo) * 0.5f;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
	}

	public static class Physics
	{
		/// <summary>
		/// This always returns an empty array, with no scene query; Unity returns every collider
		/// the ray hits.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			return new RaycastHit[0];
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// This always gives null; Unity returns the 2D collider that overlaps the point, if any.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return null;
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public int value { get; set; }

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		/// <summary>The built-in layers are known; the game's own layers (set in its project settings) are not here, so they give -1.</summary>
		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(names, layerName);
		}
	}
}
