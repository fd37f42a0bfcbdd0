/*
 * Player collection model: the constructor fills the collection with every enabled real commander
 * from master data, marks each collected or not from the server response, and counts the collected
 * ones. Ownership queries read the roster and storage models at call time, so they follow the
 * player's current characters rather than the response. The filter modes add Owned, Active, Stored
 * and Missing after the inherited ones, while the listed filter and sort modes are hidden for this
 * view.
 */
using System.Collections.Generic;
using BridaFen.Common;
using ThriftMasterData;
using System.Linq;

public class CollectionModel : BaseCollectionModel
{
    private readonly string[] _ignoredFilterModes = new string[]
	{
		Const.CharacterFilterType.ASC_MAX.ToString(),
		Const.CharacterFilterType.Equipped.ToString(),
		Const.CharacterFilterType.Evolvable.ToString(),
		Const.CharacterFilterType.Assigned.ToString(),		
		Const.CharacterFilterType.Trainable.ToString()		// Not relevant for collection view.
	};
	private readonly string[] _ignoredSortedModes = new string[]
	{
		"Newest",
		"LV",
		"ASC"
	};

	/// <summary>
	/// Leaves the collection empty, so the item count reads "0/0" and every filtered list is empty.
	/// </summary>
	public CollectionModel() { }

	public CollectionModel(CharacterCollectionResponse characterCollectionResponse) 
    {
		_ignoredFilterModes = new string[]
		{
			Const.CharacterFilterType.ASC_MAX.ToString(),
			Const.CharacterFilterType.Equipped.ToString(),
			Const.CharacterFilterType.Evolvable.ToString(),
			Const.CharacterFilterType.Assigned.ToString(),		
			Const.CharacterFilterType.Trainable.ToString()		// Not relevant for collection view.
		};
		_ignoredSortedModes = new string[]
		{
			"Newest",
			"LV",
			"ASC"
		};

		// Only commanders flagged both RealCommander and Enabled enter the collection; the
		// response decides just their state.
		List<Character> allCommanders = SuperNovaModelManager.Instance.Get<MasterData>().Character.Values.ToList().FindAll(character => character.RealCommander && character.Enabled);

		foreach (Character cha in allCommanders)
		{
			Const.CharacterCollectionState state = characterCollectionResponse.GetCollectionState(cha.Id);
			collection.Add(cha.Id, state);

			// Ids in the response outside this set add nothing, so OwnedCharacterCount never
			// exceeds the collection size.
			if (state == Const.CharacterCollectionState.Collected)
			{
				OwnedCharacterCount++;
			}
		}
		
		_decks = null;
	}

	public override RosterSelectionMode Mode { get { return RosterSelectionMode.Collection; } }

	public override bool ShowRemove { get { return false; } }

	public override bool IsPlayerCollection { get { return true; } }

    public override string[] IgnoredFilterModes { get { return _ignoredFilterModes; } }

	public override string[] IgnoredSortModes { get { return _ignoredSortedModes; } }

	public override bool IsStored(int charId)
	{
		GamerCharacterStorage characterStorage = SuperNovaModelManager.Instance.Get<GamerCharacterStorage>();
		var storedGamerCharacter = characterStorage.GetCharacter(charId);

		return (storedGamerCharacter != null);
	}

	public override bool IsCurrentlyOwned(int charId)
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		var gamerCharacter = gamer.GamerCharacterForId(charId);

		// Stored characters count as owned even when they are not in the active roster.
		return (gamerCharacter != null) || IsStored(charId);
	}

	public override bool IsInRoster(int charId)
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		var gamerCharacter = gamer.GamerCharacterForId(charId);

		return (gamerCharacter != null);
	}

	public override string CollectionTitle
	{
		get { return BBLocalization.Get("ui_title_collection"); }
	}

	public override IEnumerable<FilterMode> FilterModes
	{
		get
        {
			foreach(var filter in base.FilterModes)
			{
				yield return filter;
			}
			// Owned and Missing index the dictionary directly, so they rely on the character
			// coming from the collection keys, which is what GetFilteredList supplies.
			yield return new CharacterFilterMode(Const.CharacterFilterType.Owned.ToString(), (character) => collection[character.Id] == Const.CharacterCollectionState.Collected);
			yield return new CharacterFilterMode(Const.CharacterFilterType.Active.ToString(), (character) => IsInRoster(character.Id));
			yield return new CharacterFilterMode(Const.CharacterFilterType.Stored.ToString(), (character) => IsStored(character.Id));
			yield return new CharacterFilterMode(Const.CharacterFilterType.Missing.ToString(), (character) => collection[character.Id] == Const.CharacterCollectionState.NotCollected);
		}
	}
}
