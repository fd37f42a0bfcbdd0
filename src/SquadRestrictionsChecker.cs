/*
 * Decides whether a squad's characters meet the restrictions a stage sets for each squad index,
 * and builds a per-rule status report. The constructor reads the stage from master data, caches
 * the gamer's characters and the character and active-skill tables, and fills one restriction per
 * index. Only then is IsSetupValid true; before that every check returns false. Validation reads a
 * squad's five characters from the given decks or from the gamer's own decks. It then runs each
 * character through the race, rarity, affinity, heroic, quick-strike, level and ascension rules,
 * in that order.
 */
using System.Collections.Generic;
using BridaFen.Common;
using ThriftMasterData;

public class SquadRestrictionsChecker
{
	/// <summary>
	/// INVISIBLE marks a rule that the slot does not impose; INVALID and VALID report whether every
	/// character meets an imposed rule.
	/// </summary>
	public enum DescState
	{
		INVISIBLE,
		INVALID,
		VALID
	}
	/// <summary>
	/// GetDescriptions fills this struct. On its early return the three arrays stay null.
	/// quickStrike is true when the slot needs quick-strike characters and false when it forbids
	/// them, and it only has meaning when quickStrikeCheck is not INVISIBLE.
	/// </summary>
	public struct Description
	{
		public bool ready;
		public int[] races;
		public int[] affinities;
		public int[] rarities;
		public bool quickStrike;
		public DescState sizeCheck;
		public DescState raceCheck;
		public DescState affinityCheck;
		public DescState rarityCheck;
		public DescState heroicCheck;
		public DescState quickStrikeCheck;
		public DescState maxLevelCheck;
		public DescState maxAscCheck;
	}
	public int DeckSize { get; private set; }
	public bool IsSetupValid { get; private set; }
	
	private ThriftMasterData.SquadRestriction[] restrictions;
	private Dictionary<string, Gamer.Character> gamerCharacters;
	private Dictionary<int, ThriftMasterData.Character> charactersDM;
	private Dictionary<int, ThriftMasterData.ActiveSkill> activeSkillsDM;

	/// <summary>
	/// Decks given to the constructor take precedence over the gamer's current decks; null means
	/// the gamer's decks are used.
	/// </summary>
	private IGamerDeck tempDecks;
	
	public SquadRestrictionsChecker(long stageId, IGamerDeck decks = null)
	{
		var stageInfo = SuperNovaModelManager.Instance.Get<MasterData>().Stage.TryGetValue(stageId);
		// A missing stage leaves IsSetupValid false and the caches null, so later checks return
		// false and GetDescriptions returns its empty result.
		if(stageInfo == null)
		{
			Log.Error("Unable to initialize squad restrictions checker for stage id {0} because it doesn't exists in DM", stageId);
			return;
		}

		// A stage with no restriction ids also leaves IsSetupValid false, so IsSquadValid returns
		// false for it, not true.
		if(stageInfo.SquadRestrictionIds != null && stageInfo.SquadRestrictionIds.Count > 0)
		{
			gamerCharacters = SuperNovaModelManager.Instance.Get<Gamer>().Characters;
			charactersDM = SuperNovaModelManager.Instance.Get<MasterData>().Character;
			activeSkillsDM = SuperNovaModelManager.Instance.Get<MasterData>().ActiveSkill;
			tempDecks = decks;
			FillSquadRestrictions(stageInfo);
			IsSetupValid = true;
		}
	}

	private void FillSquadRestrictions(Stage stageInfo)
	{
		DeckSize = stageInfo.DeckSize;
		restrictions = new ThriftMasterData.SquadRestriction[DeckSize];

		int restrictionsCount = stageInfo.SquadRestrictionIds.Count;
		var squadRestrictionsDM = SuperNovaModelManager.Instance.Get<MasterData>().SquadRestriction;
		for(int i = 0; i < DeckSize; ++i)
		{
			// Slot i takes the i-th restriction id. Slots past the end of the id list get null,
			// and ids past DeckSize are ignored. With DeckSize 3 and one id the array is [r0,
			// null, null].
			restrictions[i] = restrictionsCount <= i ? null : squadRestrictionsDM.TryGetValue(stageInfo.SquadRestrictionIds[i]);
		}
	}
	
	public bool ExistsRestrictionForSquadIndex(int squadIndex)
	{
		if(!IsSetupValid)
			return false;
		// True for every index below DeckSize, including slots whose restriction is null.
		return restrictions != null && squadIndex < restrictions.Length;
	}

	public bool IsSquadValid(int squadIndex)
	{
		if(!IsSetupValid)
			return false;
		Gamer.Character[] charactersInSquad = GetGamerCharactersFromDeck(squadIndex);
		return charactersInSquad != null && IsSquadValid(charactersInSquad, squadIndex);
	}

	private Gamer.Character[] GetGamerCharactersFromDeck(int squadIndex)
	{
		var gamerDecks = tempDecks ?? SuperNovaModelManager.Instance.Get<Gamer>().Decks;
		if(gamerDecks == null || gamerCharacters == null)
			return null;
		// A squad always has five positions. A position whose id has no entry in the gamer's
		// characters, which are keyed by the id's string form, yields null.
		Gamer.Character[] charactersInSquad = new Gamer.Character[5];
		for(int i = 0; i < 5; ++i)
		{
			charactersInSquad[i] = gamerCharacters.TryGetValue(gamerDecks.GetCharacterAtPos(squadIndex,i).ToString());
		}
		return charactersInSquad;
	}
	
	public bool IsSquadValid(Gamer.Character[] characters, int squadIndex)
	{
		if(!IsSetupValid)
			return false;
			
		// An index at or beyond DeckSize imposes nothing, so any squad passes there, even one with
		// empty positions.
		if(!ExistsRestrictionForSquadIndex(squadIndex))
			return true;
		
		var squadRestriction = restrictions[squadIndex];
		foreach(var character in characters)
		{
			// Where a slot exists, every position must be filled, even when the slot's restriction
			// is null.
			if(character == null)
				return false;
			if(squadRestriction != null && !IsCharacterValid(character, squadRestriction))
				return false;
		}
		
		return true;
	}
	
	public bool IsCharacterValid(int characterId, int squadIndex)
	{
		// Looks the id up in the gamer's current characters by its string form, so an unknown id
		// fails.
		var gamerCharacter = SuperNovaModelManager.Instance.Get<Gamer>().Characters.TryGetValue(characterId.ToString());
		if(gamerCharacter == null)
			return false;
		return IsCharacterValid(gamerCharacter, squadIndex);
	}
	
	public bool IsCharacterValid(Gamer.Character character, int squadIndex)
	{
		if(!IsSetupValid)
			return false;
		
		if(!ExistsRestrictionForSquadIndex(squadIndex))
			return true;

		var squadRestriction = restrictions[squadIndex];
		// A null slot accepts any character that is present.
		return squadRestriction != null ? IsCharacterValid(character, squadRestriction) : character != null;
	}

	private bool IsCharacterValid(Gamer.Character character, ThriftMasterData.SquadRestriction rules)
	{
		// The rules run in this order and stop at the first failure.
		return HasValidRace(character, rules)
				&& HasValidRarity(character, rules)
				&& HasValidAffinity(character, rules)
				&& HasValidHeroicState(character, rules)
				&& HasValidQuickStrikeState(character, rules)
				&& HasValidLevel(character, rules)
				&& HasValidASC(character, rules);
	}

	private bool HasValidRace(Gamer.Character character, ThriftMasterData.SquadRestriction rules)
	{
		// An empty or null race list imposes no race; otherwise the character's race from master
		// data must be in the list. Rarity and affinity below work the same way.
		if(rules.RequiredRace == null || rules.RequiredRace.Count == 0)
			return true;
		var jobInfo = charactersDM[character.CharacterId];
		return rules.RequiredRace.Contains(jobInfo.Race);
	}

	private bool HasValidRarity(Gamer.Character character, ThriftMasterData.SquadRestriction rules)
	{
		if(rules.RequiredRarity == null || rules.RequiredRarity.Count == 0)
			return true;
		var jobInfo = charactersDM[character.CharacterId];
		return rules.RequiredRarity.Contains(jobInfo.Rarity);
	}

	private bool HasValidAffinity(Gamer.Character character, ThriftMasterData.SquadRestriction rules)
	{
		if(rules.RequiredAffinity == null || rules.RequiredAffinity.Count == 0)
			return true;
		var jobInfo = charactersDM[character.CharacterId];
		return rules.RequiredAffinity.Contains(jobInfo.Affinity);
	}

	private bool HasValidHeroicState(Gamer.Character character, ThriftMasterData.SquadRestriction rules)
	{
		return character != null && (!rules.RequiresHeroic || character.Awakened);
	}

	private bool HasValidQuickStrikeState(Gamer.Character character, ThriftMasterData.SquadRestriction rules)
	{
		// A character counts as quick strike when its active skill triggers at zero gauge. When a
		// rule both requires and forbids quick strike, no character passes: non-quick characters
		// fail the first test and quick ones fail the second.
		var jobInfo = charactersDM[character.CharacterId];
		var skillInfo = activeSkillsDM[jobInfo.ActiveSkillId];
		bool isQuickStrike = skillInfo.TriggerType == TriggerType.ZERO_GAUGE;
		if(rules.RequiresQuickStrike && !isQuickStrike)
			return false;
		else if (rules.RequiresNonQuickStrike)
			if(isQuickStrike)
				return false;
		return true;
	}

	private bool HasValidLevel(Gamer.Character character, ThriftMasterData.SquadRestriction rules)
	{
		// Passes once the level derived from XP reaches LevelMax; with LevelMax 40, level 40
		// passes and 39 fails.
		return character != null && (!rules.RequiresMaxLevel || !(CharacterLevel.GetLevelFromXp(character.Xp) < character.LevelMax));
	}

	private bool HasValidASC(Gamer.Character character, ThriftMasterData.SquadRestriction rules)
	{
		if(character == null)
			return false;
		var jobInfo = charactersDM[character.CharacterId];
		// Passes once the character's ascension reaches the MaxAsc that master data gives for that
		// character.
		return !rules.RequiresMaxASC || !(character.Ascension < jobInfo.MaxAsc);
	}

	public Description GetDescriptions(int squadIndex)
	{
		var description = new Description();
		description.ready = false;
		// The result starts as not ready with the size check invalid, and the caller receives
		// exactly this when no squad can be read.
		description.sizeCheck = DescState.INVALID;
		
		ThriftMasterData.SquadRestriction restriction = ExistsRestrictionForSquadIndex(squadIndex)
			? restrictions[squadIndex]
			: null;
		
		var gamerChars = GetGamerCharactersFromDeck(squadIndex);
		
		// Returns before any array is set, so races, affinities and rarities stay null.
		if(gamerChars == null)
			return description;

		description.races = restriction == null || restriction.RequiredRace == null 
			? new int[0]
			: restriction.RequiredRace.ToArray();
		description.affinities = restriction == null || restriction.RequiredAffinity == null 
			? new int[0]
			: restriction.RequiredAffinity.ToArray();
		description.rarities = restriction == null || restriction.RequiredRarity == null 
			? new int[0]
			: restriction.RequiredRarity.ToArray();
		
		description.raceCheck 		= description.races.Length 		> 0 ? DescState.VALID : DescState.INVISIBLE;
		description.affinityCheck 	= description.affinities.Length > 0 ? DescState.VALID : DescState.INVISIBLE;
		description.rarityCheck 	= description.rarities.Length 	> 0 ? DescState.VALID : DescState.INVISIBLE;
		description.heroicCheck 	= restriction == null || !restriction.RequiresHeroic 	? DescState.INVISIBLE : DescState.VALID;
		description.maxLevelCheck 	= restriction == null || !restriction.RequiresMaxLevel 	? DescState.INVISIBLE : DescState.VALID;
		description.maxAscCheck 	= restriction == null || !restriction.RequiresMaxASC	? DescState.INVISIBLE : DescState.VALID;
		description.quickStrikeCheck = DescState.INVISIBLE;
		
		if(restriction != null)
		{
			// The quick-strike check shows only when exactly one of the two flags is set; with
			// both or neither it stays INVISIBLE.
			if(restriction.RequiresQuickStrike && !restriction.RequiresNonQuickStrike)
			{
				description.quickStrikeCheck = DescState.VALID;
				description.quickStrike = true;
			}
			else if(!restriction.RequiresQuickStrike && restriction.RequiresNonQuickStrike)
			{
				description.quickStrikeCheck = DescState.VALID;
				description.quickStrike = false;
			}
		}

		bool sizeCheckPassed = true;
		
		// Each imposed check starts VALID and turns INVALID at the first empty position or failing
		// character, and after that it is not checked again. With required race {2} and members of
		// races 2, 2, 3, 2 and 2, the check turns INVALID at the third member.
		foreach(var chr in gamerChars)
		{
			sizeCheckPassed &= chr != null;
			
			// Without a restriction only the size check is worked out.
			if(restriction == null)
				continue;
			
			if(description.raceCheck == DescState.VALID)
			{
				if(chr == null || !HasValidRace(chr, restriction))
					description.raceCheck = DescState.INVALID;
			}
			if(description.affinityCheck == DescState.VALID)
			{
				if(chr == null || !HasValidAffinity(chr, restriction))
					description.affinityCheck = DescState.INVALID;
			}
			if(description.rarityCheck == DescState.VALID)
			{
				if(chr == null || !HasValidRarity(chr, restriction))
					description.rarityCheck = DescState.INVALID;
			}
			if(description.heroicCheck == DescState.VALID)
			{
				if(chr == null || !HasValidHeroicState(chr, restriction))
					description.heroicCheck = DescState.INVALID;
			}
			if(description.quickStrikeCheck == DescState.VALID)
			{
				if(chr == null || !HasValidQuickStrikeState(chr, restriction))
					description.quickStrikeCheck = DescState.INVALID;
			}
			if(description.maxLevelCheck == DescState.VALID)
			{
				if(chr == null || !HasValidLevel(chr, restriction))
					description.maxLevelCheck = DescState.INVALID;
			}
			if(description.maxAscCheck == DescState.VALID)
			{
				if(chr == null || !HasValidASC(chr, restriction))
					description.maxAscCheck = DescState.INVALID;
			}
		}
		
		if(sizeCheckPassed)
		{
			// The size check is VALID only when all five positions hold characters.
			description.sizeCheck = DescState.VALID;
		}
		
		// ready is false whenever no restriction applies to this index, even when sizeCheck is
		// VALID.
		description.ready = restriction != null;
		
		return description;
	}
}
