using BridaFen.MVP;

/// <summary>
/// The popup where the player changes the message shown on their guild stage.
/// </summary>
public class ChangeUgsMessagePopupModel : PopupModel
{
	public ChangeUgsMessagePopupModel()
	{
		this.scene = SceneName.ChangeUgsMessagePopupScene;
	}
}
