using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json;

/// <summary>
/// The squads of one mode while they are edited (a copy of the player's), and how they go back to
/// the server: the decks of the mode are replaced, then the player's copy is set from them.
/// </summary>
public class SquadModel
{
	public IGamerDeck Decks;
	public Const.DeckType DeckType;
	public List<RaceMatchBonus> RaceBoosts;

	public SquadModel(IGamerDeck decks, Const.DeckType deckType)
	{
		Decks = decks;
		DeckType = deckType;
	}

	/// <summary>The player's campaign squads.</summary>
	public static SquadModel FromGamer
	{
		get { return ForDeckType(Const.DeckType.Normal); }
	}

	/// <summary>The player's raid boss squads.</summary>
	public static SquadModel RBSquadModel
	{
		get { return ForDeckType(Const.DeckType.RaidBoss); }
	}

	/// <summary>The player's guild stage squads.</summary>
	public static SquadModel UgsSquadModel
	{
		get { return ForDeckType(Const.DeckType.Ugs); }
	}

	public static SquadModel ForDeckType(Const.DeckType deckType)
	{
		return new SquadModel(GamerDecks(deckType).GetClone(), deckType);
	}

	/// <summary>Whether a squad has a commander still cooling down (the arena's cooldown refill can apply).</summary>
	public bool CanCooldown()
	{
		return Decks.CanCooldown;
	}

	static IGamerDeck GamerDecks(Const.DeckType deckType)
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		switch (deckType)
		{
			case Const.DeckType.Pvp: return gamer.PvpDecks;
			case Const.DeckType.Ugs: return gamer.UgsDecks;
			case Const.DeckType.Platoon: return gamer.PlatoonDecks;
			case Const.DeckType.RaidBoss: return gamer.RaidDecks;
			default: return gamer.Decks;
		}
	}

	/// <summary>
	/// Sends the decks of the mode (guild stage and platoon decks with their mods), sets the
	/// player's copy from them once the server has them, then auto-equips when asked.
	/// </summary>
	public IEnumerator SaveDecks(Const.DeckType deckType, bool autoEquipGearSoul, Action onComplete = null)
	{
		object body;
		if (deckType == Const.DeckType.Ugs)
		{
			body = new SetUgsDeckRequest(this);
		}
		else if (deckType == Const.DeckType.Platoon)
		{
			body = new SetPlatoonDeckRequest(this);
		}
		else
		{
			body = new Dictionary<string, object> { { "decks", Decks.GetCharacterArray() } };
		}
		bool done = false;
		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>(
			"/gamer/setDecks?deckType=" + (int)deckType, JsonConvert.SerializeObject(body), response =>
			{
				SetGamerDecks(deckType);
				done = true;
			});
		while (!done)
		{
			yield return null;
		}
		if (autoEquipGearSoul)
		{
			GearAutoSelect(deckType, onComplete);
		}
		else if (onComplete != null)
		{
			onComplete();
		}
	}

	void SetGamerDecks(Const.DeckType deckType)
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		IGamerDeck saved = Decks.GetClone();
		switch (deckType)
		{
			case Const.DeckType.Pvp: gamer.PvpDecks = (GamerPvpDeck)saved; break;
			case Const.DeckType.Ugs: gamer.UgsDecks = (GamerUgsDeck)saved; break;
			case Const.DeckType.Platoon: gamer.PlatoonDecks = (GamerPlatoonDeck)saved; break;
			case Const.DeckType.RaidBoss: gamer.RaidDecks = (GamerDeck)saved; break;
			default: gamer.Decks = (GamerDeck)saved; break;
		}
	}

	/// <summary>Puts the best unworn gear and souls on every commander of the mode's squads.</summary>
	public void GearAutoSelect(Const.DeckType deckType, Action onComplete)
	{
		EventStatus.Event evt = Decks.GetEvent();
		var request = new AutoEquipAllCommandersRequest { DeckType = (int)deckType, EventId = evt == null ? 0 : evt.Id };
		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>(
			"/equipment/autoEquipAllCommanders", JsonConvert.SerializeObject(request), response =>
			{
				if (onComplete != null)
				{
					onComplete();
				}
			});
	}
}
