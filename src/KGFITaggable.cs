/// <summary>
/// Implement this interface to tag a class
/// </summary>
public interface KGFITaggable
{
	/// <summary>
	/// Returns the tags attached to the implementing object.
	/// </summary>
	string[] GetTags();
}
