/*
 * Fills one roster list cell for a character: name, affinity and race icons, rarity, a stat line
 * chosen by sort mode, squad label, drag model, stat and SP cost widgets, and the face thumbnail.
 * Initialize must run first, because it stores the stats, deck set, race boosts and callbacks that
 * every other method reads. Click, pick-up and release on the cell are forwarded to the callbacks
 * passed in. OnSwap re-derives the squad label and then hands the new stats to RefreshSlot. A
 * character initialized as not alive gets the disabled overlay, and its loaded face is drawn with
 * a copy of disabledMaterial.
 */
using BridaFen.Common;
using BridaFen.MVP;
using System;
using System.Collections.Generic;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class RosterCommanderInitializer : MonoBehaviour
{
    public Text nameLabel;
    public Text statsLabel;
    public GameObject squadInfo;
    public Text squadLabel;
    public RarityComponent rarityComponent;
    public ItemThumbnail commanderFace;
    public Image affinityIcon;
    public Image raceIcon;
    public CommanderStatsMultiplierIcon multiplierIcon;
    public DraggableCommanderSlot draggable;

    private CharacterStats characterStats;
    private IGamerDeck decks;
    private Const.DeckType deckType;

    /// <summary>
    /// Initialize assigns this rather than adding to it, so re-initializing a reused cell replaces
    /// the previous handler.
    /// </summary>
    public event Action<CharacterStats> RefreshSlot;

    /// <summary>
    /// Race boosts feed the race icon, the sort-mode stat line and the stats widget.
    /// </summary>
    List<RaceMatchBonus> _raceBoosts;
    
    public CommonStatsUIReference statsReference;
    public CharacterSpCostUIReference spCostReference;

    public GameObject disabledContainer;
    public Material disabledMaterial;
    public SquadRestrictionController squadRestrictionController;

    public void Initialize(CharacterStats stats, 
                            string sortMode,
                            IGamerDeck decks,
                            Const.DeckType deckType,
                            List<RaceMatchBonus> raceBoosts,
                            Action<CharacterStats> onClick,
                            Action onPickup,
                            Action onRelease,
                            Action<CharacterStats> refreshSlot,
                            bool isAlive = true)
    {
        // Plain assignment, so each Initialize replaces the callbacks left by the cell's previous
        // use.
        onCommanderClicked = onClick;
        RefreshSlot = refreshSlot;
        onPickupCommander = onPickup;
        onReleaseCommander = onRelease;
        characterStats = stats;
        this.deckType = deckType;
        this.decks = decks;
        _raceBoosts = raceBoosts;

        // Runs after the fields above are stored, because it reads decks, deckType and
        // characterStats.
        UpdateSquadText();
        nameLabel.text = stats.Character.Name;

        CharacterStatsBase.SetAffinityIcon(affinityIcon, (Const.Affinity)stats.Character.Affinity);
        CharacterStatsBase.SetRaceIcon(raceIcon, (Const.Race)stats.Race, _raceBoosts);

        if (multiplierIcon != null)
            multiplierIcon.Init(stats);

        rarityComponent.Init(stats.Rarity, stats.EvolutionSteps);

        // ShowEnable loads the face using characterStats.Id, so stats must already be stored.
        ShowEnable(isAlive);

        statsLabel.text = GetStatBySortMode(sortMode);
        statsLabel.supportRichText = true;

        var dragDropModel = new CommanderDragDropModel(stats);
        if(draggable != null)
        {
            draggable.SetModel(dragDropModel);
        }

        statsReference.SetValues(stats, raceBoosts);

        if(spCostReference != null)
        {
            // Only an SP deck supplies an event; any other deck set passes null to the SP cost
            // widget.
            GamerSpDeck spDeck = decks as GamerSpDeck;
            spCostReference.Set(stats.Id, spDeck == null ? null : spDeck.GetEvent());
        }
    }

    public void CheckStageSquadRestrictions(SquadRestrictionsChecker restrictionsChecker, int squadIndex)
    {
        squadRestrictionController.CheckStageSquadRestrictions(characterStats, restrictionsChecker, squadIndex);
    }

    public void UpdateSquadText()
    {
        // The index is one-based, and -1 when there is no deck set, so any value of 0 or less
        // hides the label. PvP decks show a fixed arena label instead of a squad number.
        int deckIndex = GetCharacterDeckIndex();
        if (deckIndex > 0)
        {
            squadInfo.SetActive(true);
            squadLabel.text = deckType == Const.DeckType.Pvp ?
                                        BBLocalization.Get("ui_arena") :
                                            string.Format(BBLocalization.Get("ui_squad"), deckIndex);

        }
        else
        {
            squadInfo.SetActive(false);
        }
    }

    public string GetSquadLabelText()
    {
        // Returns null while the label is hidden, so callers can tell "no squad" apart from label
        // text.
        return squadInfo.activeSelf ? squadLabel.text : null;
    }

    private void ShowEnable(bool enable)
    {
        if (disabledContainer != null)
        {
			// When a cell whose overlay was showing is enabled again, the thumbnail is cleared
			// first so the face loads again through the callback below.
			if(enable && disabledContainer.activeSelf) {
				commanderFace.Clear();
			}

            disabledContainer.SetActive(!enable);
            
        }

        // The callback captures enable, so only faces loaded for a disabled character get their
        // own new instance of disabledMaterial. That copy takes the loaded texture and its
        // _MaskTex, and SetMaterialDirty makes the UI redraw with it.
        commanderFace.OnCompleteCb = delegate(CommonThumbnail.ObjectType objectType, UnityEngine.Object imageObject)
        {
            if (imageObject != null)
            {
                RawImage img = ItemThumbnail.GetRawImageFromItemThumbnail(objectType, imageObject);
                if (img != null && !enable && disabledMaterial != null)
                {
                    var material = (Material)GameObject.Instantiate(disabledMaterial);
                    material.mainTexture = img.mainTexture;
                    material.SetTexture("_MaskTex", img.material.GetTexture("_MaskTex"));
                    img.material = material;
                    img.SetMaterialDirty();
                }
            }
        };

        // The load starts only after the callback is assigned, so that it is handled by the
        // callback above.
        commanderFace.LoadThumbnail(Const.ProductType.Character, characterStats.Id, Const.CharacterAssetType.Face);
    }

    public void OnSwap(CharacterStats stats)
    {
        UpdateSquadText();

        if (RefreshSlot != null)
            RefreshSlot(stats);
    }

    Action<CharacterStats> onCommanderClicked;
    public void OnPickup()
    {
        if (onPickupCommander != null)
        {
            onPickupCommander();
        }
    }

    Action onPickupCommander;
    public void OnRelease()
    {
        if (onReleaseCommander != null)
        {
            onReleaseCommander();
        }
    }

    Action onReleaseCommander;
    public void SelectCharacter()
    {
        if (onCommanderClicked != null)
        {
            // The OK sound plays only when a click handler was supplied.
            Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.OK);
            onCommanderClicked(characterStats);
        }
    }

    private int GetCharacterDeckIndex()
    {
        // Converts the zero-based deck position to one-based, e.g. deckIndex 0 shows as squad 1;
        // -1 when no deck set was given.
        return decks != null
            ? decks.GetCharacterDeckPosition(characterStats.Id).deckIndex + 1
            : -1;
    }

    /// <summary>
    /// Any unknown mode, including null, falls back to "LV current/max", with max colored when
    /// BoostedMaxLevel is above 0. The four stat modes show that stat with race boosts applied.
    /// </summary>
    public string GetStatBySortMode(string sortMode)
    {
        string levelMaxStr;
        if (characterStats.BoostedMaxLevel > 0)
            levelMaxStr = BBUtils.GetColoredText(String.Format("{0}", characterStats.LevelMax),
                Const.BoostedMaxLevelTextColor);
        else
            levelMaxStr = String.Format("{0}", characterStats.LevelMax);

        string statStr;
        switch (sortMode)
        {
            case "HP":
                statStr = string.Format("HP {0}", GetStatWithBoosts(characterStats.Hp));
                break;
            case "ATK":
                statStr = string.Format("ATK {0}", GetStatWithBoosts(characterStats.Attack));
                break;
            case "DEF":
                statStr = string.Format("DEF {0}", GetStatWithBoosts(characterStats.Defense));
                break;
            case "WIS":
                statStr = string.Format("WIS {0}", GetStatWithBoosts(characterStats.Wisdom));
                break;
            default:
                statStr = string.Format("LV {0}/{1}", characterStats.Level.ToString("F0"), levelMaxStr);
                break;
        }

        return statStr;
    }

    private int GetStatWithBoosts(int origStat)
    {
        return CharacterHelper.GetStatWithRaceBoosts(origStat, characterStats.Race, _raceBoosts);
    }

    public CharacterStats GetCharacter()
    {
        return characterStats;
    }
}
