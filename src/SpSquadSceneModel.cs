/// <summary>
/// Scene model for a squad that sets its title and options from the deck type: a Platoon deck gets
/// the ui_title_pvp_platoon title with test mode and message editing off, and any other deck type
/// gets ui_title_ugs_platoon with both on.
/// </summary>
public class SpSquadSceneModel : SquadSceneModel
{
	public string Title { get; private set; }

	public bool HasTestMode { get; private set; }

	public bool CanEditMessage { get; private set; }

	public SpSquadSceneModel(SquadModel squadModel, EventStatus.Event evt = null)
	{
		this.squadModel = squadModel;
		this.CurrentEvent = evt;
		if (squadModel.DeckType == Const.DeckType.Platoon)
		{
			this.Title = BBLocalization.Get("ui_title_pvp_platoon", null);
			this.HasTestMode = false;
			this.CanEditMessage = false;
		}
		else
		{
			this.Title = BBLocalization.Get("ui_title_ugs_platoon", null);
			this.HasTestMode = true;
			this.CanEditMessage = true;
		}
	}
}
