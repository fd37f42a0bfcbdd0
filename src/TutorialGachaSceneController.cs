/*
 * Runs the tutorial gacha screen with a fixed, fake offer. With no model, one is built from a
 * master-data list of character ids. When the model is set, the screen fills in the background,
 * title and button text and starts the character showcase, whose fade events drive the stats
 * panel. Pressing spin waits until the first tutorial step is complete, then takes a configured
 * slice of the player's normal squad as the results and pushes the results scene.
 */
using BridaFen.Common;
using Core;
using BridaFen.MVP;
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialGachaSceneController : SceneController<TutorialGachaSceneModel>
{
	#region Included fields

	public Text sceneTitle;
	public InteractiveCharacterShowcase characterShowcase;
	public CharacterInfoInitializer infoInitializer;
	public CanvasGroup statsPanel;
	public UIBackgroundLayer backgroundLayer;
	public RectTransform layoutParent;
	public Text spinGachaText;
	public GameObject overlay;

	#endregion

	#region Default members

	private List<CharacterStats> showcaseCharacters = new List<CharacterStats>();
	private float fadeInterval = 0.6f;
	private const string FakeGachaCharacterOffsetKey = "tutorial_fake_gacha_character_offset";
	private const string FakeGachaNumSpinsKey = "tutorial_fake_gacha_num_spins";
	private bool requestSent = false;

	#endregion

	#region Implemented methods

	/// <summary>
	/// Each id from the list becomes a preview product of type 1 in a single offer; the detail part
	/// of the model stays null.
	/// </summary>
	protected override TutorialGachaSceneModel MakeDefaultModel()
	{
		List<int> fakeGachaCharacterIds = ThriftMasterData.KeyValue.GetIntList("tutorial_fake_gacha_character_list");
		Gacha.GachaOffer offer = new Gacha.GachaOffer();
		offer.PreviewProducts = new Gacha.PreviewProduct[fakeGachaCharacterIds.Count];
		for (int i = 0; i < fakeGachaCharacterIds.Count; i++)
		{
			Gacha.PreviewProduct product = new Gacha.PreviewProduct();
			product.ProductType = 1; // character
			product.ProductId = fakeGachaCharacterIds[i];
			offer.PreviewProducts[i] = product;
		}
		Gacha gacha = new Gacha();
		gacha.BgImageId = 1;
		gacha.GachaOffers = new Gacha.GachaOffer[] { offer };
		gacha.Name = BBLocalization.Get("ui_tutorial_gacha_title");
		TutorialGachaSceneModel model = new TutorialGachaSceneModel(gacha, null);
		return model;
	}

	protected override void SceneController_OnModelChanged()
	{
		SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
		InitScene();
	}

	#endregion

	#region Custom Methods

	void Start()
	{
		StartCoroutine(InitOverlay());
	}

	private void InitScene()
	{
		if (model != null && model.Gacha != null)
		{
			StartCoroutine(SetupScreen(model.Gacha));
		}

		// Panel fades use the showcase's own animation duration instead of the 0.6 second default,
		// so the stats panel fades in step with each character change.
		fadeInterval = characterShowcase.animationDuration;
		characterShowcase.onFadeOutStart += FadeOutPanel;
		characterShowcase.onFadeInStart += FadeInPanel;
		SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
	}

	/// <summary>
	/// Shows the overlay for a fixed two seconds from Start, independent of model setup.
	/// </summary>
	IEnumerator InitOverlay()
	{
		overlay.SetActive(true);
		yield return new WaitForSeconds(2f);
		overlay.SetActive(false);
	}

    public void OnSpinGacha()
	{
		// requestSent stays true after a successful push, so later taps do nothing; only the error
		// path below clears it.
		if (!requestSent)
		{
			// Avoid sending multiple fake gacha requests
			requestSent = true;
			StartCoroutine(WaitForTutorialAndFakeGacha());
		}
	}

	IEnumerator WaitForTutorialAndFakeGacha()
	{ 
		// Run fake gacha only after the first tutorial step is complete
		while (!Singleton<TutorialController>.Instance.IsFirstTutorialStepComplete)
		{
			// Yielding 0 resumes on the next frame, so the flag is polled once per frame.
			yield return 0;
		}

		// Get character stats
		int startingCharOffset = int.Parse(ThriftMasterData.KeyValue.GetValue(FakeGachaCharacterOffsetKey, null));
		// int.Parse throws if either stored value is not a whole number.
		int totalCharsToSpin = int.Parse(ThriftMasterData.KeyValue.GetValue(FakeGachaNumSpinsKey, null));
		CharacterStats[] allCharacterStats = SuperNovaModelManager.Instance.Get<Gamer>().GetSquadCharacterStats(Const.DeckType.Normal);
		// The slice needs offset plus count squad entries: with offset 1 and 3 spins, at least 4
		// are required, and indices 1, 2 and 3 are used.
		if (allCharacterStats.Length < startingCharOffset + totalCharsToSpin)
		{
			// Report error if player does not have required number of characters
			StandardPopupDataModel popupModel = StandardPopupDataModel.Ok("ERROR", "Your account is out-of-date. Please contact customer support.");
			MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true));
			// Clearing the flag lets the player press spin again after dismissing the error.
			requestSent = false;
			yield break;
		}

		// Pick character IDs to spin based on provided keys
		List<int> characterIds = new List<int>(totalCharsToSpin);
		for (int i = 0; i < totalCharsToSpin; i++)
		{ 
			int charId = allCharacterStats[startingCharOffset + i].Id;
			characterIds.Add(charId);
		}

		// Create model for results
		TutorialGachaResultsModel tutorialGachaModel = new TutorialGachaResultsModel();
		tutorialGachaModel.CharacterIds = characterIds;
		MVPStack.Instance.Push(new Scene(SceneName.TutorialGachaResultsScene, tutorialGachaModel), StackBehaviour.ReplaceAll);
	}

	IEnumerator SetupScreen(Gacha gacha)
	{
		// The list is rebuilt from every offer each time, and only products of type 1 become
		// showcase entries.
		this.showcaseCharacters = new List<CharacterStats>();
		foreach (Gacha.GachaOffer gachaOffer in gacha.GachaOffers)
		{
			this.showcaseCharacters.AddRange(this.GetShowCaseCharactersFromOffer(gachaOffer));
		}

		backgroundLayer.SetData(UIBackgroundLayer.Type.Gacha, gacha.BgImageId);
		sceneTitle.text = gacha.Name;
		spinGachaText.text = BBLocalization.Get("ui_tutorial_gacha_button");
		yield return StartCoroutine(ShowcaseCharacters());
	}

	private IEnumerator ShowcaseCharacters()
	{
		if (this.showcaseCharacters.Count > 0)
		{
			// The info panel is filled with the first character before the showcase starts; later
			// changes reach it through FadeInPanel.
			this.infoInitializer.Initialize(this.showcaseCharacters[0]);
			yield return StartCoroutine(this.characterShowcase.Init(this.showcaseCharacters.ToArray()));
		}
	}

	private T GetRandomListItem<T>(List<T> list)
	{
		int randomIndex = UnityEngine.Random.Range(0, list.Count);
		return list[randomIndex];
	}

	private List<CharacterStats> GetShowCaseCharactersFromOffer(Gacha.GachaOffer offer)
	{
		List<CharacterStats> newCharacters = new List<CharacterStats>();
		foreach (Gacha.PreviewProduct gachaPreviewProduct in offer.PreviewProducts)
		{
			if (gachaPreviewProduct.ProductType == 1)
			{
				CharacterStats characterStats = new CharacterStats(gachaPreviewProduct.ProductId, 0, -1);
				newCharacters.Add(characterStats);
			}
		}

		return newCharacters;
	}

	void FadeInPanel(IGamerCharacterStats stats)
	{
		infoInitializer.Initialize(stats);
		FadePanel(1, fadeInterval);
	}

	void FadeOutPanel(IGamerCharacterStats stats)
	{
		FadePanel(0, fadeInterval);
	}

	void FadePanel(float endAlpha, float duration)
	{
		TweenParms fadePanelTween = new TweenParms();
		fadePanelTween.Prop("alpha", endAlpha);

		// The tween is only started when the panel is assigned; HOTween animates the CanvasGroup's
		// alpha to the target over the given duration.
		if (statsPanel != null)
		{
			HOTween.To(statsPanel, duration, fadePanelTween);
		}
	}

	#endregion
}

public class TutorialGachaSceneModel
{
	#region Included fields

	public Gacha Gacha;
	public ThriftMasterData.GachaOfferDetail OfferDetail;

	#endregion

	#region Constructors

	public TutorialGachaSceneModel(Gacha gacha, ThriftMasterData.GachaOfferDetail detail)
	{
		this.Gacha = gacha;
		this.OfferDetail = detail;
	}

	#endregion
}
