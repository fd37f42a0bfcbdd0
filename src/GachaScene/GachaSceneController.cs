/*
 * Loads pact offers from the /gacha endpoint, stores the response in the shared model manager, and
 * builds one button per offer in a grid. The screen starts on the exclusive set when it is
 * non-empty and otherwise on the basic set. Tapping a pact reports analytics, may ask for
 * confirmation, and checks the currency balance. When the balance is short it offers a currency
 * popup and rechecks. It then posts a spin and pushes the results scene. OnChangeGacha does
 * nothing until GachaInit has set gachaResponse, and the static notification enumerator reads the
 * same stored response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BridaFen;
using BridaFen.Supernova.Client;
using BridaFen.SceneTransitionManager;
using BridaFen.LocalNotifications;

using Core;

namespace GachaScene
{
[RequireComponent(typeof(AssetBundleContainer))]
public class GachaSceneController : BBSceneControllerBase
{
	public class GachaSceneModel :SceneModel
	{
		public Gacha gacha;
	}
	public GameObject GachaPactPrefab;
	public GameObject PactsContainer;
	public UILabel sceneTitle;
	public UIButton exclusiveButton;
	public UILabel exclusiveLabel;	
	public CharacterShowCase characterShowcase;
	public UIBackgroundLayer backgroundLayer;
	public UIButton infoButton;

	private GachaResponse gachaResponse;
	private List<int> showcaseIds = new List<int>();
	private Const.GachaType currentGacha = Const.GachaType.Basic;

	private void Start()
	{
		StartLoading(GachaInit());
		
		Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);
		
		Dictionary<string, string> label = new Dictionary<string, string>();
		label.Add("type", "Gacha");
		Reporting.ReportAnalytics("STORE", "CONSOPP", label);
	}

	/// <summary>
	/// Runs lazily, so nothing is read until the caller enumerates it. It yields nothing if the
	/// "daily_gacha" master record is missing or inactive, or if no GachaResponse has been stored
	/// yet. Otherwise it yields one notification for each basic offer that has spins left and a
	/// StartTime later than local now, and that StartTime becomes the fire time.
	/// </summary>
	public static IEnumerable<Notification> GetGachaNotification()
	{
		//get notification data from master data
		ThriftMasterData.Notification notificationData = ThriftMasterData.Notification.GetByName("daily_gacha");
		if (notificationData == null || !notificationData.IsActive)
		{
			yield break;
		}

		//get gacha data from local model
		var gachaResponse = ModelManager.Instance.Get<GachaResponse>();
		if (gachaResponse == null)
		{
			yield break;
		}

		//find next time gacha is going to be free
		foreach (var gacha in gachaResponse.Basic)
		{
			foreach (var gachaOffer in gacha.GachaOffers)
			{
				if (gachaOffer.AvailableSpinCount > 0 && gachaOffer.StartTime > System.DateTime.Now)
				{
					yield return new Notification(){
						Title = "BB2",
						Message = notificationData.Message,
						NotificationTime = gachaOffer.StartTime
					};
				}
			}
		}
	}

	/// <summary>
	/// Daily-limit offers are named "daily" and start disabled when they have zero spins left,
	/// while other offers take their own name. The attached GachaPact holds the offer so
	/// OnItemSelected can recover it from the clicked button.
	/// </summary>
	private void GenerateGachaPact(Gacha.GachaOffer gachaOffer, GameObject ui)
	{
		GameObject go = Instantiate(GachaPactPrefab) as GameObject;
		var btn = go.GetComponent<BBUIButton>();
		if (gachaOffer.OfferClaimLimitType == (int)Gacha.ClaimLimitType.Daily)
		{
			go.name = "daily";
			if (gachaOffer.AvailableSpinCount == 0)
			{ 
				btn.isEnabled = false;
			}
		}
		else
		{
			go.name = gachaOffer.Name;
		}
		// Scale and position are reset after parenting, so they are local to the container.
		go.transform.parent = ui.transform;
		go.AddComponent<GachaPact>();
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		go.GetComponent<GachaPact>().GachaOffer = gachaOffer;

		EventDelegate.Add(btn.onClick, new EventDelegate.Callback(OnItemSelected));
	}

	public void OnCurrencyClick()
	{	
		PopupManager.Show<CurrencyPopupModel>(new CurrencyPopupModel());
	}

	public void OnItemSelected()
	{
		// UIButton.current is the button whose click is being handled, so this only resolves a
		// pact when it is called from a pact button's onClick.
		var pact = UIButton.current.gameObject.GetComponent<GachaPact>();
		var offer = pact.GachaOffer;

		Dictionary<string, string> label = new Dictionary<string, string>();
		label.Add("type", "Gacha");
		label.Add("offer", offer.Name);
		label.Add("price", offer.Price.ToString());			
		Reporting.ReportAnalytics("STORE", "CONSOPPACT", label);

		// Only the exact string "yes" shows the confirmation, and any other value goes straight to
		// the balance check.
		if (offer.ShowConfirmationPopup == "yes")
		{
			Debug.LogWarning("show confirmation");
			ShowConfirmationPopup(offer);
		}
		else
		{
			Debug.LogWarning("not show confirmation");
			CheckBalance(offer.Price, () =>
			{
				StartCoroutine(GachaSpin(pact.GachaOffer));
			});					
		}
	}

	private void CheckBalance(int balanceNeeded, System.Action onComplete)
	{
		// Fetches the balance asynchronously and does the comparison in the callback.
		UpdateASC.GetBalance(balance => CheckBalance2(balance.Balance, balanceNeeded, onComplete));
	}

	/// <summary>
	/// After a purchase in the popup, the recheck reads the locally stored ASCBalance rather than
	/// fetching it again. For example, a balance of 50 against a price of 100 opens the popup; a
	/// top-up to 150 makes the callback pass and the spin starts.
	/// </summary>
	private void CheckBalance2(int currentBalance, int balanceNeeded, System.Action onComplete)
	{
		if (currentBalance >= balanceNeeded)
		{
			onComplete();
		}
		else
		{
			PopupManager.Show<CurrencyPopupModel>(new CurrencyPopupModel(() => CheckBalance2(ModelManager.Instance.Get<ASCBalance>().Balance, balanceNeeded, onComplete)));
		}
	}

	public IEnumerator GachaInit()
	{
		yield return StartCoroutine(BBRequest.Get<SupernovaResponseData<GachaResponse>>("/gacha", response => {
					gachaResponse = response.Result;
					
					var showGacha = gachaResponse.Basic;
					ModelManager.Instance.Set<GachaResponse> (gachaResponse);
					// Exclusive pacts take precedence when any exist. Background variant 2 and the
					// info button go with exclusive, and variant 1 with a hidden toggle button
					// goes with basic only.
					if (gachaResponse.Exclusive.Length > 0)
					{
						currentGacha = Const.GachaType.Exclusive;
						showGacha = gachaResponse.Exclusive;

						sceneTitle.text = Const.GachaType.Exclusive.ToString() + " Pacts";
						exclusiveLabel.text = Const.GachaType.Basic.ToString();

						backgroundLayer.SetData(UIBackgroundLayer.Type.Gacha, 2);
						infoButton.gameObject.SetActive(true);
					}
					else
					{
						backgroundLayer.SetData(UIBackgroundLayer.Type.Gacha, 1);
						exclusiveButton.gameObject.SetActive(false);
						infoButton.gameObject.SetActive(false);
					}
					
					SetupScreen (showGacha);
			
				},null));
	}

	public void SetupScreen(Gacha[] gachas)
	{
		// Clearing the old pacts and showcase ids keeps repeated switches from stacking
		// duplicates.
		PactsContainer.transform.DestroyChildren();

		showcaseIds = new List<int>();
		foreach (var gacha in gachas)
		{
			foreach (var gachaOffer in gacha.GachaOffers)
			{
				GenerateGachaPact(gachaOffer, PactsContainer);	
				showcaseIds.AddRange(GetShowCaseCharactersFromOffer(gachaOffer));
			}
		}
		
		// Repositioning after every pact is added lets the grid lay out the full set at once.
		PactsContainer.GetComponent<UIGrid>().Reposition();

		ShowcaseCharacters();
	}

	/// <summary>
	/// Switching from exclusive always goes to basic. From basic it switches only when exclusive
	/// offers exist, so with none the button has no effect.
	/// </summary>
	public void OnChangeGacha()
	{
		if (gachaResponse != null)
		{
			if (currentGacha == Const.GachaType.Exclusive)
			{
				SetupScreen(gachaResponse.Basic);
				currentGacha = Const.GachaType.Basic;

				sceneTitle.text = Const.GachaType.Basic.ToString() + " Pacts";
				exclusiveLabel.text = Const.GachaType.Exclusive.ToString();
				infoButton.gameObject.SetActive(false);
				backgroundLayer.SetData(UIBackgroundLayer.Type.Gacha ,1);
			}
			else if (gachaResponse.Exclusive.Length > 0)
			{
				SetupScreen(gachaResponse.Exclusive);
				currentGacha = Const.GachaType.Exclusive;

				sceneTitle.text = Const.GachaType.Exclusive.ToString() + " Pacts";
				exclusiveLabel.text = Const.GachaType.Basic.ToString();
				infoButton.gameObject.SetActive(true);
				backgroundLayer.SetData(UIBackgroundLayer.Type.Gacha, 2);
			}
		}
	}

	public IEnumerator GachaSpin(Gacha.GachaOffer gachaOffer) 
	{
		// The doubled braces escape literal braces, so an offer id of 7 produces {"offerId" : 7}.
		string paramStr = string.Format("{{\"offerId\" : {0}}}", gachaOffer.Id);
		yield return StartCoroutine(BBRequest.Post<SupernovaResponseData<GachaResponse>> (
			"/gacha/spin",
			paramStr,
			response => {
				// Only payment type 1 is reported as a purchase success and marks the rating flag.
				if (gachaOffer.PaymentType == 1)
				{
					Dictionary<string, string> d = new Dictionary<string, string>();
					d.Add("type", "Gacha");
					d.Add("offer", gachaOffer.Name);
					d.Add("price", gachaOffer.Price.ToString());			
					Reporting.ReportAnalytics("STORE", "CONSUCCESS", d);					

					RatingPopupController.MarkRatingFlag();
				}				

				// Refreshes the balance without waiting for the result before showing the spin
				// results.
				UpdateASC.GetBalance(null);

				SceneTransitionManager.SceneTransitionManager.PushToScene(SceneRegistry.Scene.GachaResultsScene, new GachaResultModel{ GachaResponse = response.Result}, false);
			},null));
	}
	
	private T GetRandomListItem<T>(List<T> list)
	{
		int choice = UnityEngine.Random.Range(0, list.Count);
		return list[choice];
	}
	
	/// <summary>
	/// Resetting before starting stops characters from the previous set from lingering.
	/// </summary>
	private void ShowcaseCharacters()
	{
		characterShowcase.Reset();
		characterShowcase.Start(showcaseIds.ToArray());
	}

	private void ShowConfirmationPopup(Gacha.GachaOffer gachaOffer)
	{
		Dictionary<string, string> label = new Dictionary<string, string>();
		label.Add("type", "Gacha");
		label.Add("offer", gachaOffer.Name);
		Reporting.ReportAnalytics("STORE", "CONSCONFIRM", label);

		string message = string.Format("Would you like to spend {0} Sigils?", gachaOffer.Price);
		PopupManager.Show(StandardPopupDataModel.NoYes("Purchase Confirmation", message, () => {
			CheckBalance(gachaOffer.Price, () =>
			{
				StartCoroutine(GachaSpin(gachaOffer));
			});	
		},null));
	}

	/// <summary>
	/// Keeps only preview products of type 1 and returns their product ids as the showcase
	/// characters. This local list shadows the field of the same name.
	/// </summary>
	private List<int> GetShowCaseCharactersFromOffer(Gacha.GachaOffer offer)
	{
		var showcaseIds = new List<int>();
		foreach (var previewProduct in offer.PreviewProducts)
		{
			if (previewProduct.ProductType == 1)
			{
				showcaseIds.Add(previewProduct.ProductId);
			}
		}

		return showcaseIds;
	}
}
}
