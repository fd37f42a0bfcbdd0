/*
 * Runs the gacha store scene. When the model changes, it preloads the offer's layout bundle, fills
 * the title, background and a character showcase from the gacha's preview products, and
 * instantiates a layout whose pact buttons call back into OnItemSelected. A purchase passes
 * through an optional confirmation popup, then a balance check against either the synced premium
 * balance or an item balance, and then a POST to the spin endpoint; on success the whole stack is
 * replaced by the results scene. The popup handle in loadingPopup is shown when a purchase starts
 * and hidden when a balance falls short or the spin succeeds, and raycasts on this object are off
 * in between. Fade events from the showcase drive the alpha of the stats panel.
 */
using BridaFen.Common;
using BridaFen.LocalNotifications;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class GachaSceneController : SceneController<GachaSceneModel>
{
	[SerializeField]
	public Text sceneTitle;

	[SerializeField]
	public InteractiveCharacterShowcase characterShowcase;

	[SerializeField]
	public CharacterInfoInitializer infoInitializer;

	[SerializeField]
	public CanvasGroup statsPanel;

	[SerializeField]
	public Core.UIBackgroundLayer backgroundLayer;

	[SerializeField]
	public RectTransform layoutParent;

	[SerializeField]
	public ItemButtonController itemButtonController;

	[SerializeField]
	public GameObject ascButton;

	private String layoutTemplate;

	private List<CharacterStats> showcaseCharacters = new List<CharacterStats>();

	private GachaOfferDetail currentOfferDetail;

	/// <summary>
	/// Default only; InitScene overwrites it with the showcase's animation duration so the stats
	/// panel fades in step with the character transition.
	/// </summary>
	private float fadeInterval = 0.6f;

	/// <summary>
	/// Handle returned by LoadingPopupManager.Show, kept so the asynchronous balance and spin
	/// callbacks can hide that same popup.
	/// </summary>
	private System.Object loadingPopup;

	protected override void SceneController_OnModelChanged()
	{
		Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);
		InitScene();
	}

	private void InitScene()
	{
		// Cleared first so a null model or gacha leaves no stale title; SetupScreen sets the gacha
		// name otherwise.
		sceneTitle.text = String.Empty;

		ascButton.SetActive(true);

		if (model != null)
		{
			currentOfferDetail = model.OfferDetail;

			if (model.Gacha != null)
			{
				List<String> assetBundleNameList = new List<String>();
				if (currentOfferDetail != null)
				{
					// The bundle list gets the layout bundle only when an offer detail exists;
					// otherwise an empty list is preloaded.
					assetBundleNameList.Add(AssetPath.GetGachaLayoutPrefabPath(currentOfferDetail.LayoutPrefabFilePath));
					layoutTemplate = currentOfferDetail.TemplateName;
				}

				// StartCoroutine runs SetupScreen synchronously up to its first yield, so the
				// title is already set here, while the layout and showcase wait for the preload to
				// finish.
				StartCoroutine(SetupScreen(assetBundleNameList, model.Gacha));
				UpdateBalanceUI();
			}
		}

		fadeInterval = characterShowcase.animationDuration;
		characterShowcase.onFadeOutStart += FadeOutPanel;
		characterShowcase.onFadeInStart += FadeInPanel;

		Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);

		Reporting.ReportAnalytics("STORE", "CONSOPP", new Dictionary<string, object> 
		{
			{"type", "Gacha"}
		});
	}

	/// <summary>
	/// Chooses between the premium button and the item balance button from the primary offer's
	/// current cost. Example: a Currency cost with CurrencyId 5 shows item 5 with the player's
	/// balance of it, and passes this method as the refresh callback. A null offer, a premium cost
	/// or CurrencyId 0 shows the premium button instead.
	/// </summary>
	private void UpdateBalanceUI()
	{
		Gacha.GachaOffer offer = model.Gacha.GetPrimaryOffer();
		Gacha.CurrencyCost cost = null;

		if (offer != null)
		{
			cost = offer.CurrentCost;
		}

		if (cost != null && cost.PaymentType == Const.PaymentType.Currency && cost.CurrencyId > 0)
		{
			ThriftMasterData.Item itemData = SuperNovaModelManager.Instance.Get<MasterData>().Item[cost.CurrencyId];
			ascButton.SetActive(false);
			itemButtonController.InitWithItem(itemData, SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(cost.CurrencyId), UpdateBalanceUI);
			itemButtonController.gameObject.SetActive(true);
		}
		else
		{
			ascButton.SetActive(true);
			itemButtonController.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Lazy iterator yielding at most one notification. It takes the first offer whose claim limit
	/// type is 3, moves its daily start time forward one day, moves it another day if that start
	/// hour is later than the alarm hour, and then shifts the time to the alarm hour. Example:
	/// start hour 5 and alarm 20 gives tomorrow at 20:00; start hour 22 and alarm 20 gives the day
	/// after tomorrow at 20:00.
	/// </summary>
	public static IEnumerable<BridaFen.LocalNotifications.Notification> GetGachaNotifications()
	{
		ThriftMasterData.Notification notificationData = ThriftMasterData.Notification.GetByName("daily_gacha");
		if (notificationData == null || !notificationData.IsActive) yield break;

		List<GachaOffer> gachaOffers = SuperNovaModelManager.Instance.Get<MasterData>().GachaOffer;
		if (gachaOffers == null)
		{
			Log.Warning("No gacha offers found");
			yield break;
		}
		
		DateTime? nextTime = null;
		// Int32.Parse throws if the stored value is not an integer; because this is an iterator,
		// that happens during enumeration, not at the call.
		int absAlarmHour = Int32.Parse(KeyValue.GetValue("free_pact_alarm_time"));
		foreach (GachaOffer gachaOffer in gachaOffers)
		{
			if (gachaOffer.OfferClaimLimitType == 3)
			{
				DateTime offerStartTime = Gacha.GachaOffer.GetDailyStartTime(gachaOffer.StartHour);
				offerStartTime = offerStartTime + TimeSpan.FromDays(1);

				if (offerStartTime.Hour > absAlarmHour)
					offerStartTime = offerStartTime + TimeSpan.FromDays(1);

				nextTime = offerStartTime.AddHours(absAlarmHour - offerStartTime.Hour);
				break;
			}
		}
		if (nextTime.HasValue)
		{
			yield return new BridaFen.LocalNotifications.Notification
			{
				Title = BBLocalization.Get("ui_bb2"),
				Message = notificationData.Message,
				NotificationTime = nextTime.Value,
				Config = notificationData.SerializeNotificationData(),
				Background = notificationData.Background
			};
		}
	}

	public void OnCurrencyClick()
	{
		CurrencyPopupManager.Show(UpdateBalanceUI, null, CurrencyPopupModel.TabCategory.Sigil);
	}

	/// <summary>
	/// Analytics are sent before branching. The confirmation popup appears only when the offer's
	/// flag is exactly "yes" and the model does not ask to skip it; otherwise the purchase goes
	/// straight to the balance check.
	/// </summary>
	public void OnItemSelected(Gacha.GachaOffer gachaOffer)
	{
		Reporting.ReportAnalytics("STORE", "CONSOPPACT", new Dictionary<string, object> 
		{
			{"type", "Gacha"},
			{"offer", gachaOffer.Name},
			{"price", gachaOffer.CurrentCost.Price}
		});

		if (gachaOffer.ShowConfirmationPopup == "yes" && model.SkipConfirmation == false)
		{
			ShowConfirmationPopup(gachaOffer);
		}
		else
		{
			CheckBalanceAndPurchase(gachaOffer);
		}
	}

	/// <summary>
	/// Checks the locally held item balance synchronously. On success onComplete runs while loading
	/// and blocked input remain in place for the spin. On a shortfall it restores input and opens
	/// the Gold currency tab for currency id 1, or the item's popup for any other id.
	/// </summary>
	private void CheckItemBalance(int currencyId, int balanceNeeded, Action onComplete)
	{
	    int itemBalance = SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(currencyId);
        ThriftMasterData.Item itemData = SuperNovaModelManager.Instance.Get<MasterData>().Item[currencyId];

        if (itemBalance >= balanceNeeded)
        {
            onComplete();
        }
        else
        {
            LoadingPopupManager.Hide(loadingPopup);
            BBUtils.SetRaycastEnabled(gameObject, true);

            if (currencyId == 1)
            {
                CurrencyPopupModel.TabCategory category = CurrencyPopupModel.TabCategory.Gold;
                CurrencyPopupManager.Show(UpdateBalanceUI, null, category);
            }
            else
            {
                // This local model shadows the controller's model field inside this block.
                ItemPopupModel model = new ItemPopupModel(itemData.Id, false);
                Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene, true));
            }
        }
	}

	/// <summary>
	/// Shows loading and blocks input before branching. A premium cost and a Currency cost with id
	/// 0 are both checked against the premium balance, while a Currency cost with a positive id is
	/// checked against that item's balance.
	/// </summary>
	private void CheckBalanceAndPurchase(Gacha.GachaOffer gachaOffer)
	{
		loadingPopup = LoadingPopupManager.Show();
		BBUtils.SetRaycastEnabled(gameObject, false);

		Gacha.CurrencyCost cost = gachaOffer.CurrentCost;

		if (cost.PaymentType == Const.PaymentType.Premium || (cost.PaymentType == Const.PaymentType.Currency && cost.CurrencyId == 0))
		{
			CheckASCBalance(cost.Price, () =>
			{
				GachaSpin(gachaOffer);
			});
		}
		else if (cost.PaymentType == Const.PaymentType.Currency && cost.CurrencyId > 0)
		{
			CheckItemBalance(cost.CurrencyId, cost.Price, () =>
			{
				GachaSpin(gachaOffer);
			});
		}
	}

	/// <summary>
	/// Syncs the premium balance first and compares only inside the sync callback, so the check
	/// uses the balance that the sync returns.
	/// </summary>
	private void CheckASCBalance(int balanceNeeded, Action onComplete)
	{
		ASCBalance.SyncBalance(true, balance =>
		{
			CheckASCBalance2(balance.Balance, balanceNeeded, onComplete);
		});
	}

	/// <summary>
	/// On a shortfall it clears the loading state and opens the currency popup on its Sigil tab
	/// through OnCurrencyClick.
	/// </summary>
	private void CheckASCBalance2(int currentBalance, int balanceNeeded, Action onComplete)
	{
		if (currentBalance >= balanceNeeded)
		{
			onComplete();
		}
		else
		{
			LoadingPopupManager.Hide(loadingPopup);
			BBUtils.SetRaycastEnabled(gameObject, true);
			OnCurrencyClick();
		}
	}

	private IEnumerator SetupScreen(List<String> bundlePaths, Gacha gacha)
	{
		sceneTitle.text = gacha.Name;

		// The layout bundle must be loaded before SetLayout instantiates from it.
		yield return StartCoroutine(Singleton<AssetBundleManager>.Instance.PreloadAssets(bundlePaths));

		// Recreated so that a repeated setup does not append to characters from an earlier one.
		showcaseCharacters = new List<CharacterStats>();
		foreach (Gacha.GachaOffer gachaOffer in gacha.GachaOffers)
		{
			showcaseCharacters.AddRange(GetShowCaseCharactersFromOffer(gachaOffer));
		}

		backgroundLayer.SetData(Core.UIBackgroundLayer.Type.Gacha, gacha.BgImageId);

		SetLayout();
		yield return StartCoroutine(ShowcaseCharacters());
	}

	/// <summary>
	/// Instantiates the layout asynchronously. Unit scale and zero offsets make the rect edges sit
	/// exactly on its anchors under layoutParent. The handler then receives the offer detail, the
	/// template, the gacha with OnItemSelected as the pact callback, and the primary offer's
	/// bonuses. A GachaRefreshController on this object is set up only when one is present.
	/// </summary>
	private void SetLayout()
	{
		string assetBundleName = AssetPath.GetGachaLayoutPrefabPath(this.currentOfferDetail.LayoutPrefabFilePath);
		Log.Info("GachaSceneController.SetLayout - for {0}!", assetBundleName);
		Singleton<AssetBundleManager>.Instance.InstantiateAsset<GameObject>(assetBundleName, layout => 
		{
			if (layout != null)
			{
				RectTransform layoutTransform = layout.GetComponent<RectTransform>();
				layoutTransform.SetParent(this.layoutParent.transform);
				layoutTransform.localScale = Vector3.one;
				layoutTransform.offsetMax = layoutTransform.offsetMin = new Vector2(0, 0);

				GachaLayoutHandler handler = layout.GetComponent<GachaLayoutHandler>();
				handler.InfoObject = currentOfferDetail;
				handler.Template = this.layoutTemplate;
				handler.InitGahaPacts(this.model.Gacha, OnItemSelected);
				handler.InitBonuses(this.model.Gacha.GetPrimaryOffer());

				GachaRefreshController refreshController = GetComponent<GachaRefreshController>();

				if(refreshController != null)
					refreshController.Setup(new int[] { this.model.Gacha.Id });
			}	
		},
		error => Log.Error("GachaSceneController.SetLayout - Something went wrong for {0}: {1}", assetBundleName, error));
	}

	/// <summary>
	/// The info panel shows the first character before the showcase starts. With no character
	/// products nothing is initialised.
	/// </summary>
	private IEnumerator ShowcaseCharacters()
	{
		if (showcaseCharacters.Count > 0)
		{
			infoInitializer.Initialize(showcaseCharacters[0]);
			yield return StartCoroutine(characterShowcase.Init(showcaseCharacters.ToArray()));
		}
	}

	/// <summary>
	/// Posts the offer id, currency id and payment type. In the success callback, purchase
	/// analytics fire only for premium payments; then the balance is resynced, loading is hidden,
	/// and the results scene built from the response replaces the entire stack.
	/// </summary>
	private void GachaSpin(Gacha.GachaOffer gachaOffer)
	{
		Gacha.CurrencyCost cost = gachaOffer.CurrentCost;

		Dictionary<String, System.Object> parameters = new Dictionary<String, System.Object>();
		parameters.Add("offerId", gachaOffer.Id);
		parameters.Add("currencyId", cost.CurrencyId);
		parameters.Add("paymentType", cost.PaymentType);

		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<GachaResponse>>("/gacha/spin",
			parameters,
			response =>
			{
				if (cost.PaymentType == Const.PaymentType.Premium)
				{
					Reporting.ReportAnalytics("STORE", "CONSUCCESS", new Dictionary<string, object> 
					{
						{"type", "Gacha"},
						{"offer", gachaOffer.Name},
						{"price", cost.Price}
					});
				}

				ASCBalance.SyncBalance(true);
				LoadingPopupManager.Hide(loadingPopup);

				// The local model shadows the field, so the gacha is read through this.model.
				GachaResultModel model = new GachaResultModel();
				model.Gacha = this.model.Gacha;
				model.GachaResponse = response.Result;

				Singleton<MVPStack>.Instance.Push(new Scene(SceneName.GachaResultsScene, model), StackBehaviour.ReplaceAll);
			},
			true
		);			
	}

	/// <summary>
	/// Unity's integer Random.Range excludes its maximum, so the index runs from 0 to Count-1 and
	/// the list must not be empty.
	/// </summary>
	private T GetRandomListItem<T>(List<T> list)
	{
		int index = UnityEngine.Random.Range(0, list.Count);
		return list[index];
	}

	/// <summary>
	/// The singular text key is used only when the price is exactly 1; a price of 10 or 0 uses the
	/// plural key. An item cost replaces that text with the item's name, or a generic fallback if
	/// the item is not in master data. Yes runs CheckBalanceAndPurchase, which does not prompt
	/// again.
	/// </summary>
	private void ShowConfirmationPopup(Gacha.GachaOffer gachaOffer)
	{
		Reporting.ReportAnalytics("STORE", "CONSCONFIRM", new Dictionary<string, object>
		{
			{"type", "Gacha"},
			{"offer", gachaOffer.Name}
		});

		// get current cost
		Gacha.CurrencyCost currentCost = gachaOffer.CurrentCost;

		// apostrophe s depending on single vs plural
		String currencyText = currentCost.Price != 1 ? "ui_gacha_confirmation_sigil" : "ui_gacha_confirmation_sigil_singular";
		currencyText = BBLocalization.Get(currencyText);

		// currency type - item or ASC
		if (currentCost.PaymentType == Const.PaymentType.Currency && currentCost.CurrencyId > 0)
		{
			var item = SuperNovaModelManager.Instance.Get<MasterData>().Item.TryGetValue(currentCost.CurrencyId);
			currencyText = item != null ? item.Name : "object(s)";
		}

		String content = String.Format(BBLocalization.Get("ui_gacha_confirmation"), currentCost.Price, currencyText);
		StandardPopupDataModel popupDataModel = StandardPopupDataModel.NoYes(BBLocalization.Get("popup_title_purchase_confirmation"), content, () => CheckBalanceAndPurchase(gachaOffer));

		Singleton<MVPStack>.Instance.Push(new Popup(popupDataModel, popupDataModel.scene, true));
	}

	/// <summary>
	/// Keeps only the preview products whose type is Character, each as CharacterStats built from
	/// the product id and 0. The local list shadows the field of the same name.
	/// </summary>
	private List<CharacterStats> GetShowCaseCharactersFromOffer(Gacha.GachaOffer offer)
	{
		List<CharacterStats> showcaseCharacters = new List<CharacterStats>();
		foreach (Gacha.PreviewProduct product in offer.PreviewProducts)
		{
			if (product.ProductType == (int)Const.ProductType.Character)
			{
				CharacterStats characterStats = new CharacterStats(product.ProductId, 0);
				showcaseCharacters.Add(characterStats);
			}
		}

		return showcaseCharacters;
	}

    /// <summary>
    /// The info is switched to the incoming character before the fade to alpha 1; fading out leaves
    /// the info unchanged.
    /// </summary>
    private void FadeInPanel(IGamerCharacterStats stats)
    {
        infoInitializer.Initialize(stats);
        FadePanel(1.0f, fadeInterval);
    }

    private void FadeOutPanel(IGamerCharacterStats stats)
    {
        FadePanel(0.0f, fadeInterval);
    }

    /// <summary>
    /// HOTween tweens the CanvasGroup's alpha property; if the panel is unassigned, nothing
    /// happens.
    /// </summary>
    private void FadePanel(float endAlpha, float duration)
    {
        TweenParms parms = new TweenParms();
        parms.Prop("alpha", endAlpha);

        if (statsPanel != null)
        {
            HOTween.To(statsPanel, duration, parms);
        }
    }

	/// <summary>
	/// Looks up the gacha's commanders by its id as a string key and returns silently when master
	/// data holds no entry for it.
	/// </summary>
	public void OnShowCharactersInGacha()
    {
        Dictionary<String, AllCommandersPerGacha> gachas = SuperNovaModelManager.Instance.Get<MasterData>().AllCommandersPerGacha;
        if (gachas == null || gachas.Count == 0)
        {
            return;
        }
        var gacha = gachas.TryGetValue(model.Gacha.Id.ToString());
        if (gacha == null)
        {
            return;
        }
        SceneRouter.ToCommandersInGachaCollection(gacha.Commanders, gacha.Featured, model.GachaDetail.NewsId);
    }
}
