// Stand-in for NGUI 3.x helpers: UICamera (the game's customised copy with input blocking),
// NGUITools, NGUIMath and the NGUI <= 3.5 Localization singleton.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The object under the pointer; the host or a test sets it when it sends NGUI events.</summary>
	public static GameObject hoveredObject;
	public static GameObject selectedObject;
	public static int dragCount;

	static int blockCount;

	public static bool isInputBlocked
	{
		get { return blockCount > 0; }
	}

	/// <summary>Calls nest: input stays blocked until every Start has its Stop.</summary>
	public static void StartBlockingInput()
	{
		blockCount++;
	}

	public static void StopBlockingInput()
	{
		if (blockCount > 0)
		{
			blockCount--;
		}
	}

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}
}

public static class NGUITools
{
	/// <summary>Instantiates the prefab under the parent, with a reset local transform and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static GameObject AddChild(GameObject parent)
	{
		return AddChild(parent, null);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (var t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (var cam in Object.FindObjectsOfType<Camera>())
		{
			if ((cam.cullingMask & mask) != 0)
			{
				return cam;
			}
		}
		return null;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	public static void Destroy(Object obj)
	{
		if (obj != null)
		{
			Object.Destroy(obj);
		}
	}
}

public static class NGUIMath
{
	/// <summary>Bounds of the widgets under <paramref name="trans"/>, in its local space (scale and pivot taken in).</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		if (trans == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		bool any = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		foreach (var w in trans.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled)
			{
				continue;
			}
			Vector2 pv = PivotOffset(w.pivot);
			float x0 = -pv.x * w.width, y0 = -pv.y * w.height;
			float x1 = x0 + w.width, y1 = y0 + w.height;
			foreach (var corner in new[] { new Vector3(x0, y0, 0f), new Vector3(x1, y1, 0f) })
			{
				Vector3 p = trans.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any)
				{
					min = max = p;
					any = true;
				}
				else
				{
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
			}
		}
		if (!any)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	public static Vector2 PivotOffset(UIWidget.Pivot pivot)
	{
		float x = 0.5f, y = 0.5f;
		switch (pivot)
		{
			case UIWidget.Pivot.TopLeft: case UIWidget.Pivot.Left: case UIWidget.Pivot.BottomLeft: x = 0f; break;
			case UIWidget.Pivot.TopRight: case UIWidget.Pivot.Right: case UIWidget.Pivot.BottomRight: x = 1f; break;
		}
		switch (pivot)
		{
			case UIWidget.Pivot.BottomLeft: case UIWidget.Pivot.Bottom: case UIWidget.Pivot.BottomRight: y = 0f; break;
			case UIWidget.Pivot.TopLeft: case UIWidget.Pivot.Top: case UIWidget.Pivot.TopRight: y = 1f; break;
		}
		return new Vector2(x, y);
	}
}

/// <summary>NGUI's key-to-text table (the old singleton API); a missing key answers the key itself.</summary>
public class Localization
{
	static Localization mInstance;

	readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance
	{
		get { return mInstance ?? (mInstance = new Localization()); }
	}

	public void Set(string key, string value)
	{
		mDictionary[key] = value;
	}

	public string Get(string key)
	{
		string value;
		return key != null && mDictionary.TryGetValue(key, out value) ? value : key;
	}
}
