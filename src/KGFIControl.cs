/// <summary>
/// Implement this interface to create a renderable control.
/// </summary>
public interface KGFIControl
{
	/// <summary>
	/// Draws the control; it is meant to be called from a GUI pass.
	/// </summary>
	void Render();
	string GetName();
	bool IsVisible();
}
