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
}
