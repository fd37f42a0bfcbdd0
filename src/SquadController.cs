using System;
using System.Collections;
using BridaFen.MVP;
using UnityEngine;

/// <summary>
/// The squads of one mode on a screen: every SquadInitializer shows one deck of the model's decks.
/// A change in one squad redraws all (a commander can move between squads), and the decks go to
/// the server when they differ from the player's saved ones.
/// </summary>
public class SquadController : MonoBehaviour
{
	[SerializeField] protected SquadInitializer[] squads;

	public Action OnPortraitPickup;
	public Action OnPortraitRelease;
	[HideInInspector] public bool isForceExit;

	protected SquadModel model;
	protected EventStatus.Event currentEvent;

	public SquadRestrictionsChecker SquadRestrictionsChecker { get; private set; }

	public virtual void Init(SquadModel model, EventStatus.Event evt = null, long stageId = -1)
	{
		this.model = model;
		currentEvent = evt;
		if (evt != null)
		{
			model.Decks.SetEvent(evt);
		}
		// Squad rules apply only to a stage's squads.
		SquadRestrictionsChecker = stageId > 0 ? new SquadRestrictionsChecker(stageId, model.Decks) : null;
		for (int i = 0; i < squads.Length; i++)
		{
			squads[i].Init(model.Decks, i, model.DeckType, model.RaceBoosts, SquadRestrictionsChecker, PortraitPickup, PortraitRelease, OnCommanderClicked);
			squads[i].onDecksChanged = Refresh;
		}
	}

	/// <summary>Redraws every squad from the model's decks.</summary>
	public void Refresh()
	{
		foreach (var squad in squads)
		{
			squad.Refresh();
			squad.CheckSquadRestrictions(SquadRestrictionsChecker, squad.DeckIndex);
		}
	}

	/// <summary>
	/// Sends the decks when they differ from the player's saved ones; nothing is sent after the
	/// app was forced to exit.
	/// </summary>
	public IEnumerator SaveDecks()
	{
		if (isForceExit || model == null)
		{
			yield break;
		}
		SquadModel saved = SquadModel.ForDeckType(model.DeckType);
		if (!model.Decks.HasDeckChanged(saved.Decks))
		{
			yield break;
		}
		yield return StartCoroutine(model.SaveDecks(model.DeckType, false));
	}

	void PortraitPickup()
	{
		if (OnPortraitPickup != null)
		{
			OnPortraitPickup();
		}
	}

	void PortraitRelease()
	{
		if (OnPortraitRelease != null)
		{
			OnPortraitRelease();
		}
	}

	void OnCommanderClicked(CharacterStats stats)
	{
		DeckPosition pos = model.Decks.GetCharacterDeckPosition(stats.Id);
		string tag = model.DeckType != Const.DeckType.Pvp ? string.Format(BBLocalization.Get("ui_squad"), pos.deckIndex + 1) : BBLocalization.Get("ui_arena");
		var popupModel = new CommanderPopupModel(stats, tag, model.RaceBoosts);
		Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene), StackBehaviour.None);
	}
}
