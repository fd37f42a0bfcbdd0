/*
 * A player's set of decks holding int character ids. It covers size and fullness, lookups by deck
 * and slot index or by id, flat and nested id arrays, cloning, change comparison and shifting
 * decks left. It also replaces or clears characters, auto-fills from race bonuses with optional
 * restrictions, converts to a preset slot, and holds an event.
 */
using System.Collections.Generic;

public interface IGamerDeck 
{
    int MaxCharacterPerDeck { get; }
    int MaxDeckSize { get; }
    int CharacterCount { get; }
 
    bool ShouldShiftDeck { get; } 
    bool CanCooldown { get; }
    bool IsFull { get; }
    bool IsEmpty { get; }
    int DeckCount { get; }
 
    bool HasEmptyDeck { get; }
    bool HasMinimumAmountOfCharacters { get; }

	int GetCharacterAtPos( int deckIndex, int slotIndex );
	DeckBase GetDeck(int deckIndex);

	IGamerDeck GetClone();
	
	DeckPosition GetCharacterDeckPosition( int id );
    
    bool IsCharacterInDeck(int id);
 
    bool ValidatePosition(int deckIndex, int slotIndex);
 
	List<int> GetAllCharactersInDecks();
	int[] GetFlatCharacterArray();
    int[][] GetCharacterArray();

	bool HasDeckChanged( IGamerDeck compareDeck );

	void ShiftDecksLeft();

    void ReplaceCharacterAt(DeckPosition position, IGamerCharacterStats newCharacter);

	bool AutoSetDeck( List<RaceMatchBonus> raceBoosts, SquadRestrictionsChecker restrictions = null );
	void RemoveAllCharactersFromDecks();
    
	SquadPresetSlot ParseToPresetSlot();
	
	void SetEvent(EventStatus.Event evt);
	
	EventStatus.Event GetEvent();
}
