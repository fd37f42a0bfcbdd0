using UnityEngine;

/// <summary>
/// Settings for the squad scene; ShowBack selects the sub-headers over the main header.
/// </summary>
public class SquadSceneModel
{
	public bool ShowBack = false;
	public SquadModel squadModel;
	public EventStatus.Event CurrentEvent;
	public long StageId;
	public Deck[] Decks;

	/// <summary>
	/// The squad scene after an older selection screen changed the squads held in info.
	/// </summary>
	public static SquadSceneModel UpdatedSquadModel(SelectionInfo info)
	{
		return new SquadSceneModel { ShowBack = info.ShowBack, squadModel = SquadModel.FromGamer, Decks = info.Decks };
	}

	/// <summary>
	/// The squad scene pushed over the roster to place info's chosen character, so it shows back.
	/// </summary>
	public static SquadSceneModel RoasterFlowModel(SelectionInfo info)
	{
		SquadSceneModel model = UpdatedSquadModel(info);
		model.ShowBack = true;
		return model;
	}
}
