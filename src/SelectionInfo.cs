/// <summary>
/// Carries which deck, slot and commander a selection screen is working on, plus the decks it
/// reads. Indices of -1 and a character id of 0 mean nothing is chosen, and HasSelectedCharacter
/// needs all three set. CharacterDeckNumber gives a 1-based deck number: an id found in Decks[1]
/// gives 2, and it gives 0 when the id is in no deck or Decks is null. RefreshDeckInfo copies ids,
/// and cooldowns when both sides have them, into the existing Decks arrays element by element, so
/// those arrays must be at least as large as the new ones. With a character selected, it then moves
/// the slot to the first empty slot of that deck when one exists. OnSelectedCharacterChange keeps
/// the deck and slot in RosterAssign mode, and otherwise moves them to where the new character
/// sits.
/// </summary>
public class SelectionInfo
{
	public enum SelectionMode
	{
		None,
		Roster,
		DeckAssign,
		RosterAssign
	};
	
	public int SelectedDeckIndex = -1;
	public int SelectedSlotIndex = -1;
	public int SelectedCharacterId;
	public bool IsPvpDeck;
	public Gamer.Deck[] Decks;
	public SelectionMode Mode;
	public bool ShowBack;
	
	public SelectionInfo() {}

	public SelectionInfo(Gamer.Deck[] decks, 
						int deckIndex, 
						int slotIndex, 
						int charId, 
						bool isPvp, 
						SelectionMode mode,
						bool showBack = false)
	{
		SelectedDeckIndex = deckIndex;
		SelectedSlotIndex = slotIndex;
		SelectedCharacterId = charId;
		IsPvpDeck = isPvp;
		Decks = decks;
		Mode = mode;
		ShowBack = showBack;
	}
	
	public bool HasSelectedCharacter
	{
		get
		{
			return SelectedDeckIndex > -1 && SelectedSlotIndex > -1 && SelectedCharacterId > 0;
		}
	}
	
	public int CharacterDeckNumber(int charId)
	{
		if (Decks != null)
		{
			for (var i = 0; i < Decks.Length; i++)
			{
				var deck = Decks[i];
				for (var j = 0; j < deck.CharacterIds.Length; j++)
				{
					if (deck.CharacterIds[j] == charId)
						return i + 1;
				}
			}
		}
		return 0;
	}
	
	public void RefreshDeckInfo(Gamer.Deck[] decks,int newCharId)
	{
		for (var i = 0; i < decks.Length; i++)
		{
			for (var j = 0; j < decks[i].CharacterIds.Length; j++)
			{
				Decks[i].CharacterIds[j] = decks[i].CharacterIds[j];
				if (Decks[i].Cooldowns != null && decks[i].Cooldowns != null){
					Decks[i].Cooldowns[j] = decks[i].Cooldowns[j];
				}
			}
		}
		
		if (HasSelectedCharacter)
		{
			int newSlot = SquadManager.GetFirstEmptySlotInDeck(Decks[SelectedDeckIndex]);
			if( newSlot > -1 ) {
				SelectedSlotIndex = newSlot;
			}
		}
	}
	
	public int CharactersInDecks
	{
		get
		{
			if (Decks == null)
			{
				return 0;
			}
			
			int result = 0;
			foreach (Gamer.Deck deck in Decks)
			{
				foreach(int id in deck.CharacterIds)
				{
					if (id > 0)
					{
						result++;
					}
				}
			}
			
			return result;
		}
	}
	
	public void OnSelectedCharacterChange(CharacterStats newChar)
	{
		if (Mode == SelectionMode.RosterAssign)
		{
			// Don't update slot and deck index.  Only update character id
			SelectedCharacterId = newChar.Id;
		} 
		else if (HasSelectedCharacter)
		{
			for (var i = 0; i < Decks.Length; i++)
			{
				var deck = Decks[i];
				for (var j = 0; j < deck.CharacterIds.Length; j++)
				{
					if (deck.CharacterIds[j] == newChar.Id)
					{
						SelectedDeckIndex = i;
						SelectedSlotIndex = j;
						break;
					}
				}
			}
		}
	}
}
