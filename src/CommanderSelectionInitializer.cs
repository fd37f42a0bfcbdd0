/*
 * Fills one commander card, which may be a pooled card, with the name, icons, rarity, face
 * texture, squad label, button state and a stat line chosen by the sort mode. Initialize first
 * resets what a previous character may have left on the card and then takes exactly one display
 * branch. It stores the stats that OnButtonClick later hands to the stored callback.
 */
using System;
using UnityEngine;

public class CommanderSelectionInitializer : MonoBehaviour
{
	public Color squadLabelColor;
	public UILabel nameLabel;
	public UILabel statsLabel;
	public GameObject squadInfo;
	public UILabel squadLabel;
	public UIButton button;
	public CharacterRarityContainer rarityContainer;
	public NGUITextureProxy textureProxy;
	public UISprite affinityIcon;
	public UISprite raceIcon;
	
	private CharacterStats characterStats;
	private Action<CharacterStats> onClick;
	
	public void Initialize(
		CharacterStats stats, 
		bool isCharacterAvailable,
		bool disableInBattle, 
		bool isInCombat,
		bool showSquadLabel, 
		bool showPvp, 
		string sortMode, 
		SelectionInfo selectionInfo,
		Action<CharacterStats> onClick)
	{
		this.onClick = onClick;
		
		int deckNumber = stats.DeckNumber;
		// A SelectionInfo replaces the stored deck number with one from its own decks: a character
		// in its second deck gets 2, and a character in no deck gets 0.
		if (selectionInfo != null)
		{
			int selInfoDeckNumber = selectionInfo.CharacterDeckNumber(stats.Id);
			deckNumber = selInfoDeckNumber > 0 ? selInfoDeckNumber : 0;
		}
		
		// Reset first, because the card may come back from the pool with its button disabled.
		button.isEnabled = true;
		
		nameLabel.text = stats.Character.Name;
		stats.SetAffinity(affinityIcon);
		stats.SetRace(raceIcon);
		rarityContainer.SetRarity(stats.Rarity, stats.EvolvesInto > 0);
		// Clearing the texture keeps a reused card from showing the previous commander's face
		// before the new asset is set.
		textureProxy.Clear();
		textureProxy.GetComponent<UITexture>().mainTexture = null;
		textureProxy.ChangeAsset(AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Face, stats.Id));
		
		// Branches are tried in order, so an unavailable character stays disabled even in combat.
		// In combat, a squad member is disabled only when the model's DisableInBattle asks for it.
		if ( ! isCharacterAvailable)
		{
			squadInfo.SetActive(false);
			button.isEnabled = false;
		}
		else if (isInCombat)
		{
			squadInfo.SetActive(showSquadLabel && deckNumber > 0);
			button.isEnabled = ! (disableInBattle && deckNumber > 0);
		}
		else if (showPvp)
		{
			bool isInPvp = stats.IsInPvpDeck;
			
			if (selectionInfo != null)
			{
				int selInfoDeckNumber = selectionInfo.CharacterDeckNumber(stats.Id);
				isInPvp = selInfoDeckNumber > 0;
			}
			
			squadInfo.SetActive(isInPvp);
			if (isInPvp)
			{
				squadLabel.text = Localization.instance.Get("ui_arena");
				squadLabel.color = squadLabelColor;
			}
		}
		else
		{
			squadInfo.SetActive(showSquadLabel && deckNumber > 0);
			if (deckNumber > 0)
			{
				squadLabel.text = string.Format(Localization.instance.Get("ui_squad"), deckNumber.ToString());
				squadLabel.color = squadLabelColor;
			}
		}
		
		if (button.isEnabled)
		{
			// Clearing first keeps a reused card from firing old listeners along with the new one.
			button.onClick.Clear();
			button.onClick.Add(new EventDelegate(() => OnButtonClick()));
		}
		
		characterStats = stats;
		statsLabel.text = GetStatBySortMode(sortMode);
	}
	
	/// <summary>
	/// The older lists' form: the squad label is shown and the player's own squads are read.
	/// </summary>
	public void Initialize(CharacterStats stats, Action<CharacterStats> onClick, bool isCharacterAvailable, bool disableInBattle, bool isInCombat, bool showPvp, string sortMode)
	{
		Initialize(stats, isCharacterAvailable, disableInBattle, isInCombat, true, showPvp, sortMode, null, onClick);
	}

	private void OnButtonClick()
	{
		if (onClick != null)
		{
			onClick(characterStats);	
		}
	}
	
	public string GetStatBySortMode(string sortMode)
	{
		switch(sortMode){
		case "Hp":
			return "HP " + characterStats.Hp;
		case "ATK":
			return "ATK " + characterStats.Attack;
		case "DEF":
			return "DEF " + characterStats.Defense;
		case "WIS":
			return "WIS " + characterStats.Wisdom;
		default:
			// Any other mode, including "Lv", "Newest" and "Strongest", shows the level; for
			// example, level 12 of 50 reads "LV 12/50".
			return string.Format("LV {0}/{1}", characterStats.Level.ToString("F0"), characterStats.LevelMax.ToString("F0"));
		}
	}
}
