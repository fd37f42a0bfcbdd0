/// <summary>
/// Implement this interface to render custom 2D Gui
/// </summary>
public interface KGFIGui2D
{
	/// <summary>
	/// GetLayer gives the layer this GUI is drawn on.
	/// </summary>
	void RenderGUI();
	int GetLayer();
}
