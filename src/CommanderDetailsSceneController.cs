/*
 * Drives the detail screen for one commander taken from a list that the showcase lets the player
 * swipe through. Start and every character swap lead into UpdateInfo, which rebuilds all labels,
 * caches gold and training cost, and chooses between the training panel and the evolve/absolve
 * panel depending on whether the level has reached LevelMax. Train, evolve, absolve and dismiss
 * each post a JSON body built from the character id and react in the response callback. Evolve and
 * absolve end in RefreshScene, which swaps the updated character into the model before redrawing.
 * Gear, soul and assign actions push other scenes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using ThriftMasterData;

public class CommanderDetailsSceneController : BBSceneController<CharacterDetailModel>
{
    /// <summary>
    /// Seconds the XP counter and progress bar take to fill before the level-up effects play.
    /// </summary>
    private const float LevelUpAnimationTime = 0.2f;

    private CharacterDetailModel model;
	public UILabel title;
	public UILabel subtitle;
	public CharacterRarityContainer rarityContainer;
	public StatsInitializer stats;
	public InteractiveCharacterShowcase showcase;
	public CharacterProxy characterEvolvedProxy;
	public BBItemThumbnail gearThumbnail;
	public BBItemThumbnail soulThumbnail;
	
	public GameObject statsTab;
	public GameObject skillsTab;
	public GameObject bioTab;
	public GameObject evolveArrow;
	public UILabel bioLabel;
	public CharacterSkills skills;
	public UILabel evolveLabel;
	
	public UILabel trainingValue;
	public EquipmentStatsInitializer absolveStats;
	
	public BBProgressBar progressBar;
	public UILabel necessaryGold;
	public UIButton trainButton;
	
	public UIButton evolveAbsolveButton;
	
	public UIButton assignReplaceButton;
	public BBUIButton dismissButton;

    public UILabel goldLabel;
	
	/// <summary>
	/// Refreshed in UpdateInfo from the quantity of the gamer's item keyed "1", or zero without it;
	/// OnTrainClick compares cost against it.
	/// </summary>
	private int gold;	// cached value for purpose of shortcutting unnecessary pop-ups 
	/// <summary>
	/// Training cost for the character on screen, recomputed in UpdateInfo; OnTrainClick relies on
	/// UpdateInfo having run for that character.
	/// </summary>
	private long cost;
	
	public LevelUpAnimationHandler levelUpAnimationHandler;
	
	// added for character cam zoom-out 
	public Camera charCam;
	/// <summary>
	/// Pair 1 is the normal framing, and pair 2 is the zoomed-out framing used while an evolution
	/// target is shown.
	/// </summary>
	public Vector3 charCamP1;	// camera position 1
	public Vector3 charCamP2;	// camera position 2
	public float charCamSize1;	// size 1
	public float charCamSize2;	// size 2
	
	/// <summary>
	/// Filled together by GetLevelFromXp in UpdateInfo: the XP where the current level starts, the
	/// XP where the next one starts, and the level.
	/// </summary>
	private long startXp;
	private long nextXp;
	private int level;
	
	private CharacterStats currentCharacter;
	
	private void Start()
    {
        // The scene model comes from the base class; Start expects a CharacterDetailModel and
        // reads the starting character from it.
        model = this.sceneModel as CharacterDetailModel;
		currentCharacter = model.GetCurrentCharacter();

		// Subscribing before the showcase coroutine starts means no fade-in raised during its
		// initialization is missed.
		showcase.onFadeInStart += OnSwapCharacter;
		StartCoroutine(showcase.InitWithIndex(model.CharacterList, model.StartIndex));
		SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
		
		UpdateInfo();
    }
	
	/// <summary>
	/// Rebuilds the whole screen from currentCharacter and has to run after anything replaces it.
	/// Besides the labels, it updates the level fields, the cached cost and gold, which panel is
	/// shown, and the assign/replace wording.
	/// </summary>
	private void UpdateInfo()
	{
		title.text = currentCharacter.Character.Name;
		subtitle.text = currentCharacter.Character.SecondaryTitle;
		// The second argument is true when EvolvesInto holds a positive id.
		rarityContainer.SetRarity(currentCharacter.Rarity, currentCharacter.EvolvesInto>0);
		
		stats.Initialize(currentCharacter);
		
		currentCharacter.ShowGear(gearThumbnail);
		currentCharacter.ShowSoul(soulThumbnail);
		
		bioLabel.text = currentCharacter.Character.Description;
		if (skills != null)
		{
            skills.SetSkillsText(currentCharacter.Character);
		}

		// Progress inside the level: with startXp 100 and nextXp 300 the span is 200, so an
		// XpGainCurrentLevel of 50 gives a bar value of 0.25 and the label "50/200".
		currentCharacter.GetLevelFromXp(currentCharacter.Xp, out level, out startXp, out nextXp);
		var diff = nextXp - startXp;
		var xpGainMinusXpForLevel = currentCharacter.XpGainCurrentLevel;
		progressBar.SetValue(((float)xpGainMinusXpForLevel) / ((float)diff));
		trainingValue.text = xpGainMinusXpForLevel.ToString("F0") + "/" + diff.ToString("F0");
		
		var max = level>=currentCharacter.LevelMax;
		
		// The cost scales with the XP still needed; for example, 150 XP at a TrainMult of 3 costs
		// 450.
		cost = GetCost(currentCharacter.XpToNextLevel, currentCharacter.Character.Rarity);
		necessaryGold.text = cost.ToString("F0");
		
		Gamer.Item item;
		var num = 0;
		if(ModelManager.Instance.Get<Gamer>().Items.TryGetValue("1", out item)) {
			num = item.Quantity;
		}
		gold = num;
        goldLabel.text = num.ToString("F0");
		if(max) {
			showAbsolveEvolveUI();
		} else {
			showTrainingUI();
		}
		
		// In RosterAssign mode the button reads assign and the dismiss button is shown. Otherwise
		// it reads replace when a character is already selected and assign when none is, and
		// dismiss stays hidden.
		SelectionInfo info = model.SelectionInfo;
		if (info.Mode == SelectionInfo.SelectionMode.RosterAssign) {
			assignReplaceButton.gameObject.SetActive(true);
			assignReplaceButton.GetComponentInChildren<UILabel>().text = Localization.instance.Get("btn_assign");
		} else {
			assignReplaceButton.gameObject.SetActive(true);
			if (info.HasSelectedCharacter) {
				assignReplaceButton.GetComponentInChildren<UILabel>().text = Localization.instance.Get("btn_replace");
			} else {
				assignReplaceButton.GetComponentInChildren<UILabel>().text = Localization.instance.Get("btn_assign");
			}
		}
		dismissButton.gameObject.SetActive(info.Mode == SelectionInfo.SelectionMode.RosterAssign);
	}
	
	/// <summary>
	/// Raised by the showcase when another character fades in. The model and selection info follow
	/// the new character before the screen is rebuilt.
	/// </summary>
	private void OnSwapCharacter(CharacterStats stats)
	{
		currentCharacter = model.UpdateCurrentCharacter(stats);
		model.SelectionInfo.OnSelectedCharacterChange(stats);
		UpdateInfo();
	}
	
	/// <summary>
	/// Indexes the master data's TrainingCost table directly by rarity and multiplies its TrainMult
	/// by the required XP.
	/// </summary>
	private long GetCost(long requiredXp, int rarity)
	{
        int costMultiplier = BridaFen.Supernova.Client.ModelManager.Instance.Get<ThriftMasterData.MasterData>().TrainingCost[rarity].TrainMult;
        return requiredXp * costMultiplier;
	}
	
	/// <summary>
	/// Only sends the train request when the cached cost is within the cached gold, and starts the
	/// level-up sequence once it succeeds. Otherwise the popup is formatted with the cost and the
	/// current gold.
	/// </summary>
	public void OnTrainClick()
	{		
		if(cost <= gold) {
			var reqString = "{\"char_id\":"+currentCharacter.Character.Id+"}";
			StartCoroutine(BBRequest.Post<SupernovaResponseData<SyncResponse>>("/character/train", reqString, (response) => {
				LevelUp();
			}));
		} else {
			PopupManager.Show(StandardPopupDataModel.Ok(
				Localization.instance.Get("popup_title_not_enough_gold"), 
				string.Format(Localization.instance.Get("popup_content_not_enough_gold"), cost, gold)));
		}
	}

	/// <summary>
	/// All visible feedback after a successful train, including the UI refresh, runs through the
	/// animation sequence, so it needs levelUpAnimationHandler to be assigned.
	/// </summary>
	private void LevelUp()
	{
		if (levelUpAnimationHandler != null)
		{
			levelUpAnimationHandler.ShowBackgroundParticle(true);
			StartCoroutine(StartLevelUpAnimationSequence());
		}
	}

    /// <summary>
    /// Input stays blocked for the whole sequence. The counter and the bar animate side by side,
    /// and only after the bar reaches 1 does UpdateInfo load the new level's values. Input is
    /// released when the level-up animation completes.
    /// </summary>
    private IEnumerator StartLevelUpAnimationSequence()
    {
        InputBlocker.Instance.EnableCollider();
        // Read before UpdateInfo overwrites startXp and nextXp, so the counter runs to the old
        // level's full span.
        var requiredXp = nextXp - startXp;
        var xpGainMinusXpForLevel = currentCharacter.XpGainCurrentLevel;
        StartCoroutine(UpdateXpText(xpGainMinusXpForLevel, requiredXp, LevelUpAnimationTime));
		yield return StartCoroutine(progressBar.UpdateValue(1f, LevelUpAnimationTime));
		
        StartCoroutine(SoundManager.Instance.PlayJingle(SoundManager.SoundEffect.LevelUp));
        UpdateInfo();
		yield return StartCoroutine(levelUpAnimationHandler.PlayLevelUpAnimation(currentCharacter, stats));
		
        InputBlocker.Instance.DisableCollider();
    }

	/// <summary>
	/// Counts the label from oldXp toward newXp once per frame. Mathf.Lerp clamps its factor at 1,
	/// so the last frame shows newXp even when timeElapsed overshoots duration.
	/// </summary>
	private IEnumerator UpdateXpText(long oldXp, long newXp, float duration)
    {
        float timeElapsed = 0;
        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;
            int xp = (int)Mathf.Lerp(oldXp, newXp, timeElapsed / duration);
            trainingValue.text = xp.ToString() + "/" + newXp.ToString();
            yield return null;
        }
    }
	
    /// <summary>
    /// The button is hidden at once so it can't be pressed again while the popup is open, and
    /// cancelling restores the panel. The same Evo &lt; EvoMax test that labels the button decides
    /// between evolve and absolve.
    /// </summary>
    public void OnEvolveAbsolveClick()
    {
        evolveAbsolveButton.gameObject.SetActive(false);
        if (currentCharacter.Character.Evo < currentCharacter.EvoMax)
        {
            // Evolve
            PopupManager.Show(StandardPopupDataModel.CancelOk(
                     Localization.instance.Get("popup_title_evolve"),
                     Localization.instance.Get("popup_content_evolve"),
                     () =>
                     {
                         var req = "{\"char_id\":" + currentCharacter.Character.Id + "}";
                         StartCoroutine(BBRequest.Post<SupernovaResponseData<EvolveResponse>>("/character/evolve", req, response =>
                         {
                             System.Diagnostics.Trace.TraceInformation("Evolve success! Granted soul " + response.Result.SoulIdGranted + ". Character result: " + response.Result.CharacterResult.Type);
                             // The original id is passed on so RefreshScene can replace the
                             // pre-evolution entry in the model with the evolved character.
                             StartCoroutine(ShowEvolutionResult(currentCharacter.Character.Id, response.Result.CharacterResult.CharacterId));
                         }));
                     },
                     () =>
                     {
                         showAbsolveEvolveUI();
                     }
                 )
            );
        }
        else 
        {
            // Absolve
            PopupManager.Show(StandardPopupDataModel.CancelOk(
                     Localization.instance.Get("popup_title_absolve"),
                     Localization.instance.Get("popup_content_absolve"),
                     () =>
                     {
                         var req = "{\"char_id\":" + currentCharacter.Character.Id + "}";
                         StartCoroutine(BBRequest.Post<SupernovaResponseData<AbsolveResponse>>("/character/absolve", req, response =>
                         {
                             System.Diagnostics.Trace.TraceInformation("Absolve success!");
                             StartCoroutine(ShowAbsolveResult(response.Result.SoulId));
                         }));
                     },
                     () =>
                     {
                         showAbsolveEvolveUI();
                     }
                 )
            );
        }
    }

	/// <summary>
	/// Waits for the cut-in to finish before rebuilding the screen.
	/// </summary>
	IEnumerator ShowEvolutionResult(int origCharId, int evolvedCharId)
    {
        yield return StartCoroutine(EventCutinManager.ShowEvolveCuntin(origCharId, evolvedCharId));
        RefreshScene(origCharId, evolvedCharId);
    }

    IEnumerator ShowAbsolveResult(int soulId)
    {
        yield return StartCoroutine(EventCutinManager.ShowAbsolveCutin(soulId));
        // Absolving keeps the same character, so both ids passed on are equal.
        var charId = currentCharacter.Character.Id;
        RefreshScene(charId, charId); 
    }

    /// <summary>
    /// Builds fresh CharacterStats from the gamer's Characters map, keyed by the id as a string. It
    /// refreshes the PvP or the normal deck info to match the selection, then replaces originalId
    /// in the model and makes the new stats current before redrawing.
    /// </summary>
    private void RefreshScene(int originalId, int updatedCharId)
    {
        Gamer gamer = ModelManager.Instance.Get<Gamer>();
        Gamer.Character updatedChar = gamer.Characters[updatedCharId + ""];
        var updatedStat = new CharacterStats(updatedChar);
        SelectionInfo si = model.SelectionInfo;
        if (si.IsPvpDeck)
        {
            si.RefreshDeckInfo(gamer.PvpDecks, updatedCharId);
        }
        else
        {
            si.RefreshDeckInfo(gamer.Decks, updatedCharId);
        }

        this.model.ReplaceCharacter(originalId, updatedStat);
        currentCharacter = this.model.UpdateCurrentCharacter(updatedStat);
        UpdateInfo();
    }

    /// <summary>
    /// Dismissal is refused while the character sits in a squad deck, an arena deck or a research
    /// assignment, and then while it is in combat. Only otherwise is the confirm popup shown, and a
    /// successful dismiss pops this scene.
    /// </summary>
    public void OnDismissClick()
    {
        List<string> cannotDieckStr = new List<string>();
        if (currentCharacter.IsInDeck) cannotDieckStr.Add("Squad");
        if (currentCharacter.IsInPvpDeck) cannotDieckStr.Add("Arena");
        if (Research.GetAssignedResearch(currentCharacter.Id) != 0) cannotDieckStr.Add("Mastery");

        if (cannotDieckStr.Count > 0)
        {
            // Joins the blockers with commas, then turns the last ", " into " and ". For example,
            // "Squad, Arena, Mastery" becomes "Squad, Arena and Mastery". A single blocker has no
            // comma, so LastIndexOf gives -1 and the text stays as it is.
            string str = cannotDieckStr[0];
            for (int i = 1; i < cannotDieckStr.Count; ++i)
            {
                str += ", " + cannotDieckStr[i];
            }

            var lastIndexOfComma = str.LastIndexOf(',');
            if (lastIndexOfComma > 0)
            {
                var str1 = str.Substring(0, lastIndexOfComma);
                var str2 = str.Substring(lastIndexOfComma + 2);
                str = str1 + " and " + str2;
            }
            var content = String.Format(Localization.instance.Get("popup_content_cannot_dismiss"), currentCharacter.Name, str);
            PopupManager.Show(StandardPopupDataModel.Ok(Localization.instance.Get("popup_title_cannot_dismiss"), content));
        }
        else if (currentCharacter.IsInCombat)
        {
            ShowInCombatPopup();
        }
        else
        {
            PopupManager.Show(StandardPopupDataModel.CancelOk(
                    Localization.instance.Get("popup_title_dismiss_commander"), 
                    String.Format(Localization.instance.Get("popup_content_dismiss_commander"), currentCharacter.Character.Name, currentCharacter.Character.DismissGold.ToString("F0")),
                    () =>
                    {
                        // The endpoint takes an array of ids; this screen sends just one.
                        var req = "{\"char_ids\":[" + currentCharacter.Character.Id + "]}";
                        StartCoroutine(BBRequest.Post<SupernovaResponseData<DismissResponse>>("/character/dismiss", req, response =>
                        {
                            System.Diagnostics.Trace.TraceInformation("Dismiss success!");
                            PopupManager.Show(StandardPopupDataModel.Ok(
                                Localization.instance.Get("popup_title_dismissed"), 
                                String.Format(Localization.instance.Get("popup_content_dismissed"), currentCharacter.Character.Name, response.Result.GoldAwarded),
                                () => { SceneTransitionManager.PopScene(); }
                            ));
                        }));
                    },
                    null
                )
            );
        }
    }
	
	/// <summary>
	/// In RosterAssign mode this pushes the squad scene. Otherwise it pushes the selection scene
	/// with a roster model and handler that refer to each other: the handler is built from the
	/// model and then set as its SelectionHandler.
	/// </summary>
	public void OnAssignReplaceClick()
	{		
		if (model.SelectionInfo.Mode == SelectionInfo.SelectionMode.RosterAssign) {
			SceneTransitionManager.PushScene(SceneRegistry.Scene.SquadScene, SquadSceneModel.RoasterFlowModel(model.SelectionInfo));
		} else {
			var rosterModel = new RosterModel(model.SelectionInfo);
			RosterDeckAssignHandler handler = new RosterDeckAssignHandler(rosterModel);
			rosterModel.SelectionHandler = handler;
			SceneTransitionManager.PushScene(SceneRegistry.Scene.SelectionScene, rosterModel);
		}
	}

    #region Train/Evolve/Absolve states
	
	/// <summary>
	/// Shows the XP bar and the train button and hides the evolve/absolve parts. Training is
	/// disabled rather than hidden during combat. The camera is returned to pair 1 only if its size
	/// differs.
	/// </summary>
	private void showTrainingUI()
	{
		trainButton.isEnabled = !currentCharacter.IsInCombat;
		trainButton.gameObject.SetActive(true);
		progressBar.gameObject.SetActive(true);
		trainingValue.gameObject.SetActive(true);
		evolveLabel.gameObject.SetActive(false);
		absolveStats.gameObject.SetActive(false);
		evolveAbsolveButton.gameObject.SetActive(false);
		evolveAbsolveButton.isEnabled = false;
		
		// reset the camera.
		if(charCam.orthographicSize != charCamSize1) {
			charCam.orthographicSize = charCamSize1;
			charCam.transform.localPosition = charCamP1;
		}
		characterEvolvedProxy.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides the training controls. The evolve/absolve controls appear only once Ascension equals
	/// MaxAsc; then the stats of the EvolveSoulId soul are shown, and the button offers evolve
	/// while Evo is below EvoMax and absolve after that.
	/// </summary>
	private void showAbsolveEvolveUI()
	{
		progressBar.gameObject.SetActive(false);
		trainingValue.gameObject.SetActive(false);
		trainButton.gameObject.SetActive(false);
		evolveAbsolveButton.isEnabled = !currentCharacter.IsInCombat;
		trainButton.isEnabled = false;
		
		if (currentCharacter.Ascension == currentCharacter.Character.MaxAsc)
		{
			evolveLabel.gameObject.SetActive(true);			
			evolveAbsolveButton.gameObject.SetActive(true);
			var soulId = currentCharacter.Character.EvolveSoulId;
			var soulStats = new SoulStats(soulId);
			absolveStats.Initialize(soulStats);
			absolveStats.gameObject.SetActive(true);
			if (currentCharacter.Character.Evo < currentCharacter.EvoMax) {				
				evolveAbsolveButton.GetComponentInChildren<UILabel>().text = Localization.instance.Get("btn_evolve");
				evolveArrow.SetActive(true);
				
				// the camera zooms out for evolution.
				charCam.orthographicSize = charCamSize2;
				charCam.transform.localPosition = charCamP2;
				characterEvolvedProxy.gameObject.SetActive(true);
				characterEvolvedProxy.Color = Color.black;
				characterEvolvedProxy.CharacterId = currentCharacter.Character.EvolvesInto;
				evolveLabel.text = Localization.instance.Get("popup_content_commander_evolve_soul");
			} else {
				evolveArrow.SetActive(false);
				characterEvolvedProxy.gameObject.SetActive(false);
				
				// CG image comes back.
				charCam.orthographicSize = charCamSize1;
				charCam.transform.localPosition = charCamP1;
				
				evolveAbsolveButton.GetComponentInChildren<UILabel>().text = Localization.instance.Get("btn_absolve");
				evolveLabel.text = Localization.instance.Get("popup_content_commander_absolve_soul");
			}
			
		}
		else {
			evolveLabel.gameObject.SetActive(false);
			absolveStats.gameObject.SetActive(false);
			evolveAbsolveButton.gameObject.SetActive(false);
			characterEvolvedProxy.gameObject.SetActive(false);
		}
	}
    #endregion

    #region Tab handlers
	
	/// <summary>
	/// Each of the three tab handlers leaves exactly one of the stats, skills and bio tabs active.
	/// </summary>
	public void OnStatsTabClick()
	{
		statsTab.SetActive(true);
		skillsTab.SetActive(false);
		bioTab.SetActive(false);
	}
	
	public void OnSkillsTabClick()
	{
		statsTab.SetActive(false);
		skillsTab.SetActive(true);
		bioTab.SetActive(false);
	}
	
	public void OnBioTabClick()
	{
		statsTab.SetActive(false);
		skillsTab.SetActive(false);
		bioTab.SetActive(true);
	}
	
    #endregion

    #region Gear and soul handlers
    /// <summary>
    /// Gear and soul changes push the equipment selection scene with a model built from the current
    /// character, and are refused with the in-combat popup during combat.
    /// </summary>
    public void OnGearClick()
	{
		if (currentCharacter.IsInCombat) {
			ShowInCombatPopup();
		} else {
			var gearSelectionModel = new GearSelectionModel(currentCharacter);
			SceneTransitionManager.PushScene(SceneRegistry.Scene.EquipmentSelectionScene, gearSelectionModel);
		}
	}
	
	
	
	public void OnSoulClick()
	{
		if (currentCharacter.IsInCombat) {
			ShowInCombatPopup();
		} else {
			var soulSelectionModel = new SoulSelectionModel(currentCharacter);
			SceneTransitionManager.PushScene(SceneRegistry.Scene.EquipmentSelectionScene, soulSelectionModel);
		}
	}
    #endregion

    private void ShowInCombatPopup()
    {
        PopupManager.Show(StandardPopupDataModel.Ok(Localization.instance.Get("popup_title_squads_in_combat"), 
            Localization.instance.Get("popup_content_squads_in_combat")));            
    }
}
