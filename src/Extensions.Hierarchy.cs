using UnityEngine;

/// <summary>The hierarchy extensions under the older static name some callers use.</summary>
public static partial class Extensions
{
	public static void SetLayerRecursively(GameObject go, int layer)
	{
		HierarchyExtensions.SetLayerRecursively(go, layer);
	}
}
