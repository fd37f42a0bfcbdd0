/// <summary>
/// Whole-roster commander list that shows squad labels and disables no one in battle. It creates a
/// plain RosterHandler and offers Remove only for a deck-assign selection that already has a
/// character in a slot.
/// </summary>
public class RosterModel : CharacterSelectionModel<RosterHandler>
{
	public RosterModel(SelectionInfo selectionInfo)
	{
		Info = selectionInfo;
		
		if (Info.Mode == SelectionInfo.SelectionMode.DeckAssign && Info.HasSelectedCharacter)
		{
			this.ShowRemove = true;
		}
		
		SelectionHandler = new RosterHandler(this);
	}
	
	/// <summary>
	/// The whole roster, with no squad slot chosen.
	/// </summary>
	public RosterModel() : this(new SelectionInfo())
	{
	}

	public override bool ShowSquadLabel { 
		get {
			return true;
		}
	}
	
	public override bool DisableInBattle {
		get {
			return false;
		}
	}
	
	public override RosterHandler SelectionHandler { get; set; }

	public CharacterStats CharacterStats { get; private set; }
	public int OriginCharacterID { get; private set; }

	public bool ExecuteCommanderPopup { get; set; }
}
