/// <summary>
/// Implement this interface to draw a custom inspector gui.
/// </summary>
public interface KGFICustomInspectorGUI
{
	/// <summary>
	/// theIsPrefab says whether the inspected object is a prefab asset rather than a scene
	/// instance.
	/// </summary>
	void DrawInspectorGUI(object theObject, bool theIsPrefab);
}
