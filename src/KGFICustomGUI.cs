/// <summary>
/// Implement this interface to show custom components like windows, toolbar on the global toolbar.
/// </summary>
public interface KGFICustomGUI
{
	/// <summary>
	/// Return the name of the component
	/// </summary>
	/// <returns>Returns the name of the component</returns>
	string GetName();

	/// <summary>
	/// Return the name of the header e.g. Custom, Tools
	/// </summary>
	/// <returns>Returns the name of the component</returns>
	string GetHeaderName();

	/// <summary>
	/// Return the icon of the header e.g. Custom, Tools
	/// </summary>
	/// <returns>Returns the icon</returns>
	UnityEngine.Texture2D GetIcon();

	/// <summary>
	/// Render the gui
	/// </summary>
	void Render();
}
