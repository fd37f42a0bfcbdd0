/// <summary>
/// Recognized options for orientation
/// </summary>
public enum KGFOrientation
{
	/// <summary>
	/// Declaration order gives Horizontal 0 and Vertical 1.
	/// </summary>
	Horizontal,
	Vertical
}
