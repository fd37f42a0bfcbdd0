/*
 * Opens the detail scene for a clicked commander and passes it the current sorted list with the
 * clicked position, so the detail view can page through the list.
 */
using System.Linq;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;

public class RosterHandler : CharacterSelectionHandler
{
	protected RosterModel model;

	public RosterHandler()
	{
	}

	public RosterHandler(RosterModel model)
	{
		this.model = model;
	}

	public override void Remove()
	{
		// Not Applicable
	}
	
	public override void OnClick(CharacterStats stats)
	{
		var list = model.GetCurrentCharacterList();
		var id = stats.Id;
		var ary = list.ToArray();
		var index = 0;
		// Finds the clicked id's position in that list; the index stays 0 if the id is not there.
		for (int i = 0, len = ary.Length; i < len; i++)
		{
			if (ary[i].Id == id)
			{
				index = i;
			}
		}
		
		// No deck or slot is chosen (-1, -1), and the mode is RosterAssign.
		var newSelectedInfo = new SelectionInfo(model.Info.Decks, -1, -1, stats.Id, false, SelectionInfo.SelectionMode.RosterAssign, model.Info.ShowBack);
		var detailModel = new CharacterDetailModel(ary, newSelectedInfo, index);
		SceneTransitionManager.PushScene(SceneRegistry.Scene.CommanderDetailsScene, detailModel);
	}
}
