/*
 * Shows a character card with a title and a message. The left button only closes the popup; the
 * right button closes it and then calls the model's assign callback.
 */
using BridaFen.SceneTransitionManager;

public class CommanderPopupController : BridaFen.MVP.PopupController<CommanderPopupModel>
{
	public StatsInitializer statsInitializer;
	public PopupCommanderInitializer commanderInitializer;
	public UILabel title;
	public UILabel message;
	
	protected override void OnModelChanged()
	{
		var model = sceneModel;

		// The model is used without a null check.
		commanderInitializer.Initialize(model.CharacterStats, model.SquadLabelText);

		title.text   = model.Title;
		message.text = model.Message;
	}

	public void OnLeftButton()
	{
		Close();
	}

	public void OnRightButton()
	{
		// The model is kept in a local before Close, so the assign callback is called only after
		// the popup has closed.
		var model = sceneModel;		
		Close();
		model.OnAssignClick();
	}
}
