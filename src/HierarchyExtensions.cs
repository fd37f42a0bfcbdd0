using UnityEngine;

/// <summary>
/// Helpers for building and clearing the scene hierarchy.
/// </summary>
public static class HierarchyExtensions
{
	/// <summary>
	/// Parents child under parent and resets its local position, rotation and scale, so it takes
	/// the parent's layout.
	/// </summary>
	public static void MakeChild(this Transform parent, Transform child)
	{
		child.SetParent(parent, false);
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
		child.localScale = Vector3.one;
	}

	/// <summary>
	/// The T on the direct child of parent named name.
	/// </summary>
	public static T FindChild<T>(this Transform parent, string name) where T : Component
	{
		return parent.FindChild(name).GetComponent<T>();
	}

	/// <summary>
	/// Instantiates prefab as a child of parent (see MakeChild) and returns the instance.
	/// </summary>
	public static GameObject InstantiateAsChild(this Transform parent, GameObject prefab)
	{
		GameObject instance = (GameObject)Object.Instantiate(prefab);
		parent.MakeChild(instance.transform);
		return instance;
	}

	/// <summary>
	/// Destroys every child of parent. They are detached first, so childCount is 0 at once.
	/// </summary>
	public static void DestroyChildren(this Transform parent)
	{
		for (int i = parent.childCount - 1; i >= 0; --i)
		{
			Transform child = parent.GetChild(i);
			child.SetParent(null);
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Sets the active state of every object below go, not of go itself.
	/// </summary>
	public static void SetChildrenActiveRecursively(this GameObject go, bool active)
	{
		foreach (Transform child in go.transform)
		{
			child.gameObject.SetActive(active);
			child.gameObject.SetChildrenActiveRecursively(active);
		}
	}

	/// <summary>
	/// Puts go and every object below it on layer.
	/// </summary>
	public static void SetLayerRecursively(this GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			child.gameObject.SetLayerRecursively(layer);
		}
	}
}

public static class VectorExtensions
{
	/// <summary>
	/// The point rotated by the euler angles around pivot.
	/// </summary>
	public static Vector3 RotatePointAroundPivot(this Vector3 point, Vector3 pivot, Vector3 angles)
	{
		return Quaternion.Euler(angles) * (point - pivot) + pivot;
	}
}

public static class ColorExtensions
{
	/// <summary>
	/// "RRGGBBAA" in hex, as rich text color tags take it, e.g. opaque red gives "FF0000FF".
	/// </summary>
	public static string ToHexStringRGBA(this Color color)
	{
		Color32 c = color;
		return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
	}
}
