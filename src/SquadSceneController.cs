/*
 * Runs the squad screen. When its model arrives, it starts the home music, hands the squad model
 * to the squad controller, and picks which headers show from ShowBack and whether the event has
 * permanence. Deck saving is hooked in before stack transitions and before chat popups. Buttons
 * open the roster, presets, gear, auto-select and unequip screens, and the auto-deck button is
 * disabled while a portrait is picked up.
 */
using UnityEngine;
using BridaFen.MVP;

public class SquadSceneController : SceneController<SquadSceneModel>
{
	public BBButton autoDeckButton;
	public GameObject mainHeader;
	public GameObject subHeader;
	public GameObject permanenceSubHeader;
	public SquadController squadController;
	public ChatHeader chatHeader;
	public ToHomeBackButton toHomeBackButton;

	protected override SquadSceneModel MakeDefaultModel()
	{
		SquadSceneModel defaultModel = new SquadSceneModel();
		// With no model supplied, the default model takes its squads from the gamer.
		defaultModel.squadModel = SquadModel.FromGamer;
		return defaultModel;
	}

	protected override void SceneController_OnModelChanged ()
	{
		Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);

		squadController.Init(model.squadModel, model.CurrentEvent, model.StageId);
		squadController.OnPortraitPickup = OnPortraitPickup;
		squadController.OnPortraitRelease = OnPortraitRelease;
		// Decks are saved before MVP stack transitions, so edits are stored when the screen is
		// left that way.
		Singleton<MVPStack>.Instance.AddPreTransitionHook(squadController.SaveDecks, false);

		if(mainHeader != null)
		{
			mainHeader.SetActive(!model.ShowBack);
		}

		// Without ShowBack only the main header shows; with ShowBack, the permanence flag picks
		// one of the two subheaders.
		bool permanence = model.CurrentEvent != null && model.CurrentEvent.HasPermanence;
		if(subHeader != null)
		{
			subHeader.SetActive(model.ShowBack && !permanence);
		}

		if (permanenceSubHeader != null)
		{
			permanenceSubHeader.SetActive(model.ShowBack && permanence);
		}

		if (toHomeBackButton != null)
		{
			// The home back button works only when no back option is shown.
			toHomeBackButton.enabled = !model.ShowBack;
		}
	}

	public void OnGearSoulClick()
	{
		SceneRouter.ToEquipmentRosterScene(false);
	}

	public void OnRosterClick()
	{
		RosterTableViewModel nextModel;
		// Events with permanence open a PermanenceSquadEditModel; both roster models then get the
		// same flags and event.
		if (model.CurrentEvent != null && model.CurrentEvent.HasPermanence)
		{
			nextModel = new PermanenceSquadEditModel(
				model.squadModel.Decks,
				0,
                model.squadModel.DeckType,
                model.squadModel.RaceBoosts);
		}
		else
		{
            nextModel = new RosterTableViewModel(
                model.squadModel.Decks,
                model.squadModel.DeckType,
                model.squadModel.RaceBoosts);
		}
        nextModel.RemindInventoryFull = true;
        nextModel.CanMultiSell = true;
		nextModel.CurrentEvent = model.CurrentEvent;
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.RosterSelectionScene, nextModel));
	}

	public void AutoSetDeck()
	{
		// Before the tutorial's auto-select step is complete, auto-select runs directly without
		// the choice popup.
		if (Singleton<TutorialController>.Instance.IsAutoSelectStepComplete)
		{
			var popupModel = new AutoSelectPopupModel(
				model.squadModel,
				squadController,
				null,
				null,
				null);
			Singleton<MVPStack>.Instance.Push(new Popup(popupModel, popupModel.scene));
		}
		else
		{
			OnAutoCommanderSelect();
		}
	}

	private void OnAutoCommanderSelect()
	{
		model.squadModel.Decks.AutoSetDeck(model.squadModel.RaceBoosts, null);

		Const.DeckType deckType = model.squadModel.DeckType;
		// The decks are filled locally first and then saved in a coroutine, which refreshes the
		// squad controller when it finishes.
		StartCoroutine(model.squadModel.SaveDecks(deckType, false, squadController.Refresh));
	}

	public void OnUnequipAllCommanders()
	{
		var popupModel = new AutoSelectPopupModel(model.squadModel, squadController, null, null, null);
		Singleton<MVPStack>.Instance.Push(new Popup(popupModel, SceneName.AutoUnequipPopUpScene));
	}

	public void OnFavoritesClick()
	{
		var scene = new SquadPresetsSceneModel (model);
		Singleton<MVPStack>.Instance.Push (new Scene (SceneName.SquadPresetsScene, scene), StackBehaviour.None);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Resuming the app re-enables the button, which otherwise only a portrait release does
		// after a pickup has disabled it.
		if (!pauseStatus && autoDeckButton != null)
		{
			autoDeckButton.interactable = true;
		}
	}

	private void OnPortraitPickup()
	{
		if (autoDeckButton != null)
			autoDeckButton.interactable = false;
	}

	private void OnPortraitRelease()
	{
		if (autoDeckButton != null)
			autoDeckButton.interactable = true;
	}

	private void OnEnable()
	{
		// The handler is attached only while the component is enabled and removed on disable, so
		// it isn't added twice.
		chatHeader.OnPreChatPopup += squadController.SaveDecks;
	}

	private void OnDisable()
	{
		chatHeader.OnPreChatPopup -= squadController.SaveDecks;
	}
}
