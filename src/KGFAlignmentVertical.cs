/// <summary>
/// Recognized options for vertical alignment
/// </summary>
public enum KGFAlignmentVertical
{
	/// <summary>
	/// Align top
	/// </summary>
	Top,

	/// <summary>
	/// Align middle
	/// </summary>
	Middle,

	/// <summary>
	/// Align bottom
	/// </summary>
	Bottom
}
