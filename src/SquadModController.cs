/*
 * Edit panel for an SpDeck's modifiers: one behavior toggle plus one cooldown control per slot.
 * Init binds the deck and the callbacks. The Refresh and Update methods then re-read the deck into
 * the controls. The controls report back through OnAggresiveChanged and OnCooldownModChanged,
 * which write to the deck and notify the owner. Everything except EnableEditMode relies on Init
 * having received an SpDeck.
 */
using UnityEngine;
using System;

public class SquadModController : MonoBehaviour
{
	[SerializeField]
	BehaviorModController behaviorController;
	[SerializeField]
	CooldownModController[] cooldownControllers;
	[SerializeField]
	GameObject cooldownParent;
	[SerializeField]
	GameObject helpText;

	SpDeck spDeck;
	int deckIndex;
	EventStatus.Event currentEvent;

	Action updateTotalPoints;
	Action<int, int> refreshCommander;

	public void Init(int behaviorCost, DeckBase deck, int deckIndex, EventStatus.Event evt, Func<bool> validateBehaviorChange, Func<int, int, bool> validateCooldownChange, Action updateTotalPoints, Action<int, int> refreshCommander)
	{
		// Any other deck type makes spDeck null, and the controls are then left uninitialized.
		spDeck = deck as SpDeck;
		this.deckIndex = deckIndex;
		currentEvent = evt;
		this.updateTotalPoints = updateTotalPoints;
		this.refreshCommander = refreshCommander;

		if (spDeck != null)
		{
			if (behaviorController != null)
			{
					// The toggle starts on whenever the deck's BehaviorMod is anything but Free.
					behaviorController.Init(behaviorCost, spDeck.BehaviorMod != (int)Const.StageUnitMovementType.Free, validateBehaviorChange, OnAggresiveChanged);
			}

			for (var i = 0; i < cooldownControllers.Length; ++i)
			{
				// Passes the base cooldown as reducedCooldown and base plus the slot's mod as
				// cooldown. The cost is 0. Example: a base of 10 with a mod of -2 gives 8 and 10.
				// An empty slot gives 0 and 0.
				var stats = spDeck.GetCharacterStatsAt(i);
				var cost = 0;
				var reducedCooldown = stats != null ? stats.Cooldown : 0;
				var cooldown = stats != null ? stats.Cooldown + spDeck.GetCooldownMod(i) : 0;

				cooldownControllers[i].Init(cooldown, i, cost, reducedCooldown, validateCooldownChange, OnCooldownModChanged);
			}
		}
	}

	public void EnableEditMode(bool enable)
	{
		if (behaviorController != null)
		{
			behaviorController.SetActive(enable);
		}

		cooldownParent.SetActive(enable);
		helpText.SetActive(enable);
	}

	/// <summary>
	/// Same per-slot values as Init, pushed into the existing controls rather than reinitializing
	/// them.
	/// </summary>
	public void RefreshCooldownMods()
	{
		for (var i = 0; i < cooldownControllers.Length; ++i)
		{
			var stats = spDeck.GetCharacterStatsAt(i);
			var cost = 0;
			var reducedCooldown = stats != null ? stats.Cooldown : 0;
			var cooldown = stats != null ? stats.Cooldown + spDeck.GetCooldownMod(i) : 0;
			cooldownControllers[i].UpdateMod(cooldown, cost, reducedCooldown);
		}
	}

	public void RefreshBehaviorMod()
	{
		if (behaviorController != null)
		{
			behaviorController.UpdateMod(spDeck.BehaviorMod != (int)Const.StageUnitMovementType.Free);
		}
	}

	public void UpdateCooldownModViews()
	{
		for (var i = 0; i < cooldownControllers.Length; ++i)
		{
			// Costs depend on the current event, so they are computed by the deck rather than kept
			// in the controls.
			var cost = spDeck.GetCooldownCost(i, currentEvent);
			cooldownControllers[i].UpdateView(cost);
		}
	}

	private void OnAggresiveChanged(bool isAggressive)
	{
				// On maps to Dash and off maps to Free, the only two values written here.
				Const.StageUnitMovementType movementTypeEnum = isAggressive
					? Const.StageUnitMovementType.Dash
					: Const.StageUnitMovementType.Free;
				spDeck.SetBehaviorMod(movementTypeEnum);
		UpdateTotalPoints();
	}

	/// <summary>
	/// Applies the delta to one slot, recomputes the totals, then asks the owner to redraw that
	/// commander by deck index and slot.
	/// </summary>
	private void OnCooldownModChanged(int index, int delta)
	{
		spDeck.UpdateCooldonwMod(index, delta);

		UpdateTotalPoints();

		if (refreshCommander != null)
			refreshCommander(deckIndex, index);
	}

	private void UpdateTotalPoints()
	{
		if (updateTotalPoints != null)
		{
			updateTotalPoints();
		}
	}
}
