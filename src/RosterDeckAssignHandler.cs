/*
 * A click assigns the picked commander into the chosen squad slot, and Remove clears that slot and
 * returns to the squad scene.
 */
using BridaFen.SceneTransitionManager;

public class RosterDeckAssignHandler : RosterHandler
{
	public RosterDeckAssignHandler(RosterModel model)
	{
		this.model = model;
	}
	
	public override void Remove()
	{
		// With one commander or none left across all decks, removal would leave no squad, so a
		// warning is shown instead.
		if (this.model.Info.CharactersInDecks <= 1)
		{
			PopupManager.Show(StandardPopupDataModel.Ok(Localization.instance.Get("popup_title_warning"), Localization.instance.Get("popup_content_empty_squad")));
		}
		else
		{
			SquadManager.ChangeDeckCharacter(this.model.Info, null);
			SquadManager.GoBackToSquadScene(this.model.Info);
		}
	}
	
	public override void OnClick(CharacterStats stats)
	{
		SquadManager.AssignCharacterFromDeck(stats, this.model.Info);
	}
}
