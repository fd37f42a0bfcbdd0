/*
 * Collection model that maps character ids to collection states and builds the filtered character
 * list a roster table shows. Subclasses fill the protected collection dictionary and
 * OwnedCharacterCount, and override the IsStored, IsCurrentlyOwned, IsInRoster and IsFeatured
 * queries, which all answer false here. GetFilteredList walks the dictionary keys, turns each id
 * into CharacterStats and keeps those that pass both the named filter mode and AdditionalFilter.
 */
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;

public class BaseCollectionModel : RosterTableViewModel
{
	protected Dictionary<int, Const.CharacterCollectionState> collection = new Dictionary<int, Const.CharacterCollectionState>();

	public int OwnedCharacterCount { get; protected set; }

	public override string ItemCountText
	{
		// With 12 owned characters out of 40 collection entries this yields "12/40".
		get { return string.Format("{0}/{1}", OwnedCharacterCount, collection.Count); }
	}

	public virtual bool IsStored(int charId)
	{
		return false;
	}

	public virtual bool IsCurrentlyOwned(int charId)
	{
		return false;
	}

	public virtual bool IsInRoster(int charId)
	{
		return false;
	}

	public virtual bool IsFeatured(int charId)
	{
		return false;
	}

	public virtual bool IsPlayerCollection
	{
		get { return false; }
	}

	public virtual string CollectionTitle { get { return string.Empty; } }

	public Const.CharacterCollectionState GetCollectionState(int characterId)
	{
		// Ids missing from the dictionary count as NotCollected.
		if (collection.ContainsKey(characterId))
		{
			return collection[characterId];
		}

		return Const.CharacterCollectionState.NotCollected;
	}

	public override List<CharacterStats> GetFilteredList(string filterMode)
	{
		var filteredList = new List<CharacterStats>();

		CharacterFilterMode character = GetFilterFunction(filterMode);
		// An unknown filter mode name yields an empty list and leaves CurrentFilterMode unchanged.
		if (character != null)
		{
			CurrentFilterMode = filterMode;

			foreach (int key in collection.Keys)
			{
				CharacterStats characterStats = GetCharacterStats(key);
				if (character.Filter(characterStats) && AdditionalFilter(characterStats))
				{ 
					filteredList.Add(characterStats);
				}
			}
		}

		return filteredList;
	}

	/// <summary>
	/// Prefers the roster character, then the stored character, and falls back to stats built from
	/// the id alone when the player has neither.
	/// </summary>
	protected virtual CharacterStats GetCharacterStats(int charId)
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		Gamer.Character gamerCharacter = gamer.GamerCharacterForId(charId);
		if (gamerCharacter != null)
		{
			return new CharacterStats(gamerCharacter);
		}

		GamerCharacterStorage characterStorage = SuperNovaModelManager.Instance.Get<GamerCharacterStorage>();
		if (characterStorage != null)
		{
			gamerCharacter = characterStorage.GetCharacter(charId);
			if (gamerCharacter != null)
			{
				return new CharacterStats(gamerCharacter);
			}
		}

		return new CharacterStats(charId);
	}

	private CharacterFilterMode GetFilterFunction(string filterModeName)
	{
		foreach (FilterMode filterMode in FilterModes)
		{
			// Names match case-insensitively, and the first match wins.
			if (string.Compare(filterMode.Name, filterModeName, true) == 0)
			{
				return (CharacterFilterMode) filterMode;
			}
		}

		return null;
	}
}
