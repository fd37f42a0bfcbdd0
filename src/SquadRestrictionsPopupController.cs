/*
 * Shows squad restrictions for each deck, with one tab per deck. On model change it builds a
 * description for every deck index from the checker, initialises the tabs and opens the model's
 * DeckIndex. UpdateTab highlights the tab and then fills each restriction row from that deck's
 * description, or hides rows that do not apply.
 */
using UnityEngine;
using BridaFen.MVP;

public class SquadRestrictionsPopupController : PopupController<SquadRestrictionsPopupModel>
{
    [SerializeField] private SquadRestrictionsPopupTab[] tabs;
    [SerializeField] private SquadRestrictionsPopupBaseItem sizeItem;
    [SerializeField] private SquadRestrictionsPopupRaceItem raceItem;
    [SerializeField] private SquadRestrictionsPopupAffinityItem affinityItem;
    [SerializeField] private SquadRestrictionsPopupRarityItem rarityItem;
    [SerializeField] private SquadRestrictionsPopupBaseItem heroicItem;
	[SerializeField] private SquadRestrictionsPopupQuickstrikeItem quickStrikeItem;
	[SerializeField] private SquadRestrictionsPopupBaseItem maxLevelItem;
	[SerializeField] private SquadRestrictionsPopupBaseItem maxAscItem;

    private SquadRestrictionsPopupModel model;
    private SquadRestrictionsChecker.Description[] descriptions;

    protected override void OnModelChanged()
    {
        model = this.sceneModel;

		// One description per deck, indexed by deck position.
		descriptions = new SquadRestrictionsChecker.Description[model.Restrictions.DeckSize];

		for (int i = 0; i < descriptions.Length; ++i) 
		{
			descriptions [i] = model.Restrictions.GetDescriptions (i);
		}

		foreach (var t in tabs)
		{
			t.Init(model.Restrictions);
		}

		UpdateTab (model.DeckIndex);
    }

	void UpdateTab(int index)
	{
		foreach (var t in tabs) 
		{
			t.SetActive (index);
		}

		// A tab past the deck count, such as the third tab with two decks, hides every row
		// including size.
		if (index >= descriptions.Length) 
		{
			HideItems (true);
			return;
		}

		var description = descriptions [index];
		sizeItem.SetActive (model.Restrictions, description.sizeCheck);

		// When a description is not ready, only the size row is filled and the other rows are
		// hidden.
		if (!description.ready) 
		{
			HideItems (false);
			return;
		}

		raceItem.SetActive (model.Restrictions, description.raceCheck, description.races);
		affinityItem.SetActive (model.Restrictions, description.affinityCheck, description.affinities);
		rarityItem.SetActive (model.Restrictions, description.rarityCheck, description.rarities);
		heroicItem.SetActive (model.Restrictions, description.heroicCheck);
		quickStrikeItem.SetActive(model.Restrictions, description.quickStrikeCheck, description.quickStrike);
		maxLevelItem.SetActive (model.Restrictions, description.maxLevelCheck);
		maxAscItem.SetActive (model.Restrictions, description.maxAscCheck);
	}

	void HideItems(bool hideSizeItem)
	{
		if (hideSizeItem)
		{
			sizeItem.SetActive (null, SquadRestrictionsChecker.DescState.INVISIBLE);
		}

		// The subclassed rows are hidden through the base SetActive here, which toggles their
		// containers without touching their icons.
		SquadRestrictionsPopupBaseItem[] items = 
		{
			raceItem, affinityItem, rarityItem, heroicItem, quickStrikeItem,
			maxLevelItem, maxAscItem
		};

		foreach (var item in items) 
		{
			item.SetActive (null, SquadRestrictionsChecker.DescState.INVISIBLE);
		}
	}

	/// <summary>
	/// The three tab handlers map to deck indexes 0, 1 and 2.
	/// </summary>
	public void OnTab1()
	{
		UpdateTab (0);
	}

	public void OnTab2()
	{
		UpdateTab (1);
	}

	public void OnTab3()
	{
		UpdateTab (2);
	}
}
