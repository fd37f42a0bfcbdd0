/*
 * Assigns a commander to, or removes one from, the research held by its ResearchSelectionModel.
 */
using System;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using ThriftMasterData;

public class ResearchSelectionHandler : CharacterSelectionHandler
{
	private ResearchSelectionModel model;

	public ResearchSelectionHandler(ResearchSelectionModel model)
	{
		this.model = model;
	}

	public override void Remove()
	{
		RemoveCommanderFromResearch(() => SceneTransitionManager.PopScene());
	}
	
	public override void OnClick(CharacterStats stats)
	{
		// This local shadows the model field, which is why the research id is read through
		// this.model. The popup is shown only when its model says so.
		var model = new ResearchAssignPopupModel(stats, this.model.ResearchId);
		
		if(model.ShowPopup)
			PopupManager.Show(model);
	}
	
	void RemoveCommanderFromResearch(Action callback) 
	{
		var c = ModelManager.Instance.Get<MasterData>().Character[model.CommanderIdAssigned].Name;
		var r = ModelManager.Instance.Get<MasterData>().Research[model.ResearchId].Name;
		
		// Removal waits for the OK button, and only then is the scene-popping callback handed to
		// SquadManager.
		PopupManager.Show(StandardPopupDataModel.CancelOk("Remove", "Would you like to remove " + c + " from " + r + "?",
			() => {
				SquadManager.RemoveCommanderFromResearch(this.model.ResearchId, callback);
			}, null));
	}
}
