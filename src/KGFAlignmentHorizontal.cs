/// <summary>
/// Recognized options for horizontal alignment
/// </summary>
public enum KGFAlignmentHorizontal
{
	/// <summary>
	/// Align left
	/// </summary>
	Left,

	/// <summary>
	/// Align middle
	/// </summary>
	Middle,

	/// <summary>
	/// Align right
	/// </summary>
	Right
}
