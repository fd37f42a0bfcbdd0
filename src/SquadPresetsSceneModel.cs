/*
 * Holds the preset slots in a static list shared by every instance, so they are fetched from the
 * server once and reused after that; a null entry is an empty slot. The model wraps either a squad
 * model or a squad edit model and forwards deck, deck-type and race-boost queries to whichever one
 * it holds. Save and delete post to the server, change Cells only on success, and always run the
 * callback. Loading copies a preset into the current decks according to deck type, re-equips the
 * placed characters with the preset's stats, and records each equipment change in
 * RecentlyEquipped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BridaFen.MVP;
using BridaFen.Common;
using BridaFen.Supernova.Client;

public class SquadPresetsSceneModel
{
	/// <summary>
	/// Set to true after a successful load; nothing here sets it back to false.
	/// </summary>
	public static bool CellLoaded = false;

	public static List<SquadPresetGamerDeck> Cells { get; private set; }
	public static Dictionary<int, int[]> RecentlyEquipped { get; private set; }

	/// <summary>
	/// The list holds at least five cells. The upper limit is the "max_squad_presets" key value,
	/// and _maximumCellListSize is only its default.
	/// </summary>
	private const int _minimumCellListSize = 5;
	private const int _maximumCellListSize = 10;

	// Keep references to both objects in order to share a method (at LoadSquad) between the Squad Scene and Squad Edit Scene
	private SquadModel squadModel = null;
	private SquadEditModel squadEditModel = null;

	private SquadPresetsSceneModel() { }

	public SquadPresetsSceneModel(SquadSceneModel model)
	{
		squadModel = model.squadModel;
		CurrentEvent = model.CurrentEvent;
	}

	public SquadPresetsSceneModel(SquadEditModel model)
	{
		squadEditModel = model;
		CurrentEvent = model.CurrentEvent;
	}

	/// <summary>
	/// If both wrapped models were set, the squad model would win. Null means neither is set.
	/// </summary>
	public IGamerDeck Decks
	{
		get
		{
			if (squadModel != null)
				return squadModel.Decks;
			if (squadEditModel != null)
				return squadEditModel.Decks;
			return null;
		}
	}

	public Const.DeckType DeckType
	{
		get
		{
			if (squadModel != null)
				return squadModel.DeckType;
			if (squadEditModel != null)
				return squadEditModel.DeckType;
			return Const.DeckType.None;
		}
	}

	public List<RaceMatchBonus> RaceBoosts
	{
		get
		{
			if (squadModel != null)
				return squadModel.RaceBoosts;
			if (squadEditModel != null)
				return squadEditModel.RaceBoosts;
			return null;
		}
	}

	public EventStatus.Event CurrentEvent { get; private set; }

	/// <summary>
	/// A cached list makes the callback run synchronously. If the request fails, Cells stays null
	/// and the callback still runs.
	/// </summary>
	public void InitSquads(System.Action cb)
	{
		if (Cells != null)
		{
			cb ();
			return;
		}

		Singleton<BBRequest>.Instance.Get<SupernovaResponseData<SquadPresetsResponse>>("/gamer/getPresets", (SupernovaResponseData<SquadPresetsResponse> response) =>
		{
			if (response.Success)
			{
				Cells = new List<SquadPresetGamerDeck> ();

				FillCellList (_minimumCellListSize);

				// Slot keys are parsed as indices, and the list is grown to n+1 before the
				// assignment. For example, with a cap of 10, slots "0" and "6" first fill the list
				// to 5 cells, then to 7, and set entries 0 and 6; slots without squads stay null.
				foreach(var deck in response.Result.Slots)
				{
					if(deck.Value != null && deck.Value.Squads.Length > 0)
					{
						int n = deck.Key.ParseInt ();
						FillCellList (n+1);
						Cells[n] = deck.Value.ParseToDeck();
					}
				}

				// AddNullCell provides a free slot for a new save if none is left and the cap
				// allows one.
				AddNullCell();
			}

			cb ();
		});
	}

	public void SaveSquad(int index, System.Action cb)
	{
		// The slot is built from the current decks before the request is sent, and the cell stores
		// that same snapshot once the save succeeds.
		SquadPresetSlot slot = Decks.ParseToPresetSlot ();
		var parameters = new Dictionary<string, object> ();
		parameters.Add ("slotId", index);
		parameters.Add ("slotInfo", slot);

		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/gamer/savePreset", parameters, (SupernovaResponseData<SyncResponse> response) =>
		{
			if(response.Success)
			{
				FillCellList(index + 1);
				Cells[index] = slot.ParseToDeck();
				AddNullCell();
			}

			cb ();
		});
	}

	public void DeleteSquad(int index, System.Action cb)
	{
		// A delete is sent as a save of a slot with an empty squad array. Locally the cell becomes
		// null and trailing empty cells are trimmed.
		var parameters = new Dictionary<string, object> {
			{ "slotId", index },
			{ "slotInfo", new SquadPresetSlot { Squads = new SquadPresetSlot.SquadContent[]{} } }
		};

		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/gamer/savePreset", parameters, (SupernovaResponseData<SyncResponse> response) =>
		{
			if(response.Success)
			{
				Cells[index] = null;
				CleanCellList();
			}

			cb ();
		});
	}

	public bool LoadSquad(int index, out string err)
	{
		// err is preset to the generic message so that any false return carries text; only the
		// empty-PvP case replaces it.
		err = BBLocalization.Get("squadPreset_load_error_message", "An error happened when loading this Favorite.");
		// The deck container is checked against the deck type before anything is changed, so a
		// mismatch returns without touching the decks.
		switch (DeckType)
		{
		case Const.DeckType.Normal:
		case Const.DeckType.RaidBoss:
			if ((Decks is GamerDeck) == false)
			{
				Log.Error("Can't load squad because target deck is not a GamerDeck");
				return false;
			}
			break;
		case Const.DeckType.Pvp:
			if((Decks is GamerPvpDeck) == false)
			{
				Log.Error("Can't load squad because target deck is not a GamerPvpDeck");
				return false;
			}
			break;
		case Const.DeckType.Platoon:
			if((Decks is GamerPlatoonDeck) == false)
			{
				Log.Error("Can't load squad because target deck is not a GamerPlatoonDeck");
				return false;
			}
			break;
		default:
			Log.Error ("Can't load squad because deck type is not supported");
			return false;
		}

		var gamerInstance = SuperNovaModelManager.Instance.Get<Gamer>();

		var preset = Cells[index].GetDecks();
		// Only as many decks as both sides have are copied. For example, 3 current decks and 5
		// preset decks copy 3.
		int maxDecks = Mathf.Min(Decks.DeckCount, preset.Length);

		switch (DeckType)
		{
		case Const.DeckType.Normal:
		case Const.DeckType.RaidBoss:
			var normalDecks = new Dictionary<string, Deck>();

			int n = 0;
			for (; n < maxDecks; n++)
			{
				var presetDeck = preset[n];
				var normalDeck = new Deck ();
				for (int i = 0; i < normalDeck.CharacterIds.Length && i < presetDeck.CharacterIds.Length; ++i)
				{
					if(presetDeck.IsCharacterMissing(i) == false)
					{
						// In Normal and RaidBoss decks, characters the current event marks as dead
						// are left out. Missing characters are skipped for every deck type.
						if(CurrentEvent == null || !CurrentEvent.IsCharacterDead(presetDeck.CharacterIds[i]))
						{
							normalDeck.AssignCharacter(i, presetDeck.GetCharacterStatsAt(i));
						}
					}
				}
				// Deck keys are 1-based strings.
				normalDecks.Add((n + 1).ToString(), normalDeck);
			}

			// The remaining decks are padded with null entries, and ++n yields the next 1-based
			// key. For example, with maxDecks 2 and DeckCount 4, keys "3" and "4" are added as
			// null.
			while (n < Decks.DeckCount)
			{
				normalDecks.Add((++n).ToString(), null);
			}

			var gamerDeck = Decks as GamerDeck;
			gamerDeck.SetDecks(normalDecks);
			break;
		case Const.DeckType.Pvp:
			var pvpDecks = new Dictionary<string, PvpDeck>();

			n = 0;
			for (; n < maxDecks; n++)
			{
				var presetDeck = preset[n];
				var pvpDeck = new PvpDeck ();
				for (int i = 0; i < pvpDeck.CharacterIds.Length && i < presetDeck.CharacterIds.Length; ++i)
				{
					if(presetDeck.IsCharacterMissing(i) == false)
					{
						pvpDeck.AssignCharacter(i, presetDeck.GetCharacterStatsAt(i));
					}
				}
				pvpDecks.Add((n + 1).ToString(), pvpDeck);
			}

			// If no copied PvP deck holds a character, including when no deck was copied, the
			// method returns false with a specific message and leaves the decks unchanged.
			if(pvpDecks.Values.Any(d => d.IsEmpty == false) == false)
			{
				err = BBLocalization.Get("squadPreset_load_pvpEmpty_message", "The first Squad in this Favorite is empty and will not load anything to your current Squad.");
				return false;
			}

			while (n < Decks.DeckCount)
			{
				pvpDecks.Add((++n).ToString(), null);
			}

			var gamerPvpDeck = Decks as GamerPvpDeck;
			gamerPvpDeck.SetDecks(pvpDecks);
			break;
		case Const.DeckType.Platoon:
			var platoonDecks = new Dictionary<string, SpDeck> ();

			// Platoon decks keep each existing deck's BehaviorMod by position; the preset supplies
			// only the characters.
			var platoonUnchangedDecks = (Decks as GamerPlatoonDeck != null) ? (Decks as GamerPlatoonDeck).GetDecks () : new SpDeck[0]; 

			n = 0;
			for (; n < maxDecks; n++)
			{
				var presetDeck = preset[n];
				var platoonDeck = new PlatoonDeck ();
				for (int i = 0; i < platoonDeck.CharacterIds.Length && i < presetDeck.CharacterIds.Length; ++i)
				{
					if(presetDeck.IsCharacterMissing(i) == false)
					{
						platoonDeck.AssignCharacter(i, presetDeck.GetCharacterStatsAt(i));
					}
				}
				if(n < platoonUnchangedDecks.Length)
				{
					platoonDeck.BehaviorMod = platoonUnchangedDecks[n].BehaviorMod;
				}
				platoonDecks.Add((n + 1).ToString(), platoonDeck);
			}

			while (n < Decks.DeckCount)
			{
				platoonDecks.Add((++n).ToString(), null);
			}

			var platoonDeckInstance = Decks as GamerPlatoonDeck;
			platoonDeckInstance.SetDecks(platoonDecks);
			break;

		}

		// For each character now in the decks, its position in the preset is looked up, and
		// characters the preset doesn't place are skipped. The delta is taken before
		// EquipCharacter runs, and RecentlyEquipped is replaced on every successful load.
		var currentCharacters = Decks.GetAllCharactersInDecks ();
		RecentlyEquipped = new Dictionary<int, int[]>();

		foreach (var characterId in currentCharacters)
		{
			var presetPosition = Cells[index].GetCharacterDeckPosition(characterId);
			if (presetPosition.deckIndex < 0 || presetPosition.slotIndex < 0)
				continue;

			var presetDeck = Cells[index].GetDeck (presetPosition.deckIndex);
			var stats = presetDeck.GetCharacterStatsAt (presetPosition.slotIndex);

			RecentlyEquipped.Add(characterId, gamerInstance.EquipCharacterDelta(characterId, stats));
			gamerInstance.EquipCharacter(characterId, stats);
		}

		SquadPresetsSceneModel.CellLoaded = true;
		return true;
	}

	private void FillCellList(int n)
	{
		// The requested size is clamped between 5 and the cap. With a cap of 10, n=3 gives 5
		// cells, n=8 gives 8 and n=12 gives 10. A list that is already longer is never shrunk.
		int cap = Mathf.Clamp (n, 5, ThriftMasterData.KeyValue.GetIntValue ("max_squad_presets", _maximumCellListSize));

		for (int i = Cells.Count; i < cap; i++) {
			Cells.Add (null);
		}
	}

	private void CleanCellList()
	{
		// Trailing nulls are removed from the end, stopping at the first occupied cell and never
		// going below five entries. For example, 8 cells with only indices 0 and 2 filled lose
		// indices 7, 6 and 5.
		for (int i = Cells.Count - 1; i > 4; i--) {
			if (Cells [i] != null)
				break;
			else
				Cells.RemoveAt (i);
		}
		AddNullCell ();
	}

	private void AddNullCell()
	{
		// One null is appended only when the list is below the cap and has no empty slot.
		int cap = ThriftMasterData.KeyValue.GetIntValue ("max_squad_presets", _maximumCellListSize);

		if (Cells.Count < cap) {
			if (!Cells.Contains (null))
				Cells.Add (null);
		}
	}
}
