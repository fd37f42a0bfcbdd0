/*
 * A list cell that shows one gacha: its name, description, a countdown to its hide time, a badge
 * estimating how many spins the player can afford, and the icon of the currency its first offer
 * costs. Assigning the Gacha property fills the whole cell, so the serialized fields must be wired
 * before that. Afterwards the countdown ticks once a second from Update, and the badge is rebuilt
 * whenever the Gamer or ASCBalance models change. A click is forwarded through onButtonClick with
 * the shown gacha.
 */
using System;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Supernova.Client;

public class GachaListCell : MonoBehaviour
{
	/// <summary>
	/// Badge text used when the exact count is not worked out and the player can spin at least
	/// once.
	/// </summary>
	private const string ONE_PLUS_STR = "1+";
	private const string MAX_COUNT_STR = "99+";
	/// <summary>
	/// Counts above this show MAX_COUNT_STR instead of the number, so 250 becomes "99+".
	/// </summary>
	private const int MAX_SPIN = 99;
	public Text title;
	public Text description;
	public Text timerValue;
	public BBButton button;
	public Text purchaseCount;
	public GameObject purchaseCountContainer;
	public Image currencyImage;

	private Gacha _gacha;
	private float timeElapsed;
	/// <summary>
	/// Set during SetupCell, either from the global limit bar's callback or from
	/// IsSoldOutByGlobalLimit; the badge stays hidden while this is false.
	/// </summary>
	private bool showPurchaseCount = false;

	public event System.Action<Gacha> onButtonClick;

	public Gacha Gacha
	{
		get
		{
			return _gacha;
		}
		set
		{
			// The setter does all the cell's setup, so reassigning it refreshes every label.
			_gacha = value;
			SetupCell();
		}
	}

	private void Start()
	{
		// Hands OnChange a callback for Gamer and another for ASCBalance, since item balances and
		// sigil balances both change the affordable count.
		StartCoroutine((SuperNovaModelManager.Instance as BB2SupernovaModelHandler).OnChange<Gamer>( 0.1f, balance => {
			RefreshPurchaseCountBadge();
		}));
		StartCoroutine((SuperNovaModelManager.Instance as BB2SupernovaModelHandler).OnChange<ASCBalance>( 0.1f, balance => {
			RefreshPurchaseCountBadge();
		}));
	}

	public void Update()
	{
		// Seconds build up across frames, and the timer text is only rebuilt once a full second
		// has passed; resetting to zero drops any overshoot.
		timeElapsed += Time.deltaTime;

		if (timeElapsed >= 1.0f)
		{
			UpdateTimer();
			timeElapsed = 0;
		}
	}

	private void SetupCell()
	{
		gameObject.name = string.Format("{0}_({1})", _gacha.Name, _gacha.Id);

		if (title != null)
		{
			title.text = _gacha.Name;
		}

		if (description != null)
		{
			description.text = _gacha.Description;
		}

		UpdateTimer();

		GachaGlobalLimitBarController globalLimitBar = gameObject.GetComponentInChildren<GachaGlobalLimitBarController>();
		if (globalLimitBar != null)
		{
			// When the bar reports the gacha as unavailable, the badge is suppressed and the
			// countdown is hidden.
			globalLimitBar.Init(this.Gacha.Id, (bool available) =>
			{
				showPurchaseCount = available;
				if (timerValue != null && !available)
				{
					timerValue.gameObject.SetActive(false);
				}
			});
		}
		else
		{
			showPurchaseCount = !_gacha.IsSoldOutByGlobalLimit;
		}

		RefreshPurchaseCountBadge();
		// Only the first offer decides the currency icon.
		RefreshCurrencyIcon(_gacha.GachaOffers[0]);
	}

	private void RefreshCurrencyIcon(Gacha.GachaOffer offer)
	{
		if (currencyImage == null)
		{
			return;
		}

		Gacha.CurrencyCost price = offer.CurrentCost;

		// Premium payments in sigils get a fixed header sprite; a currency payment looks up its
		// item in master data by CurrencyId. Any other cost leaves the sprite unchanged.
		if (price.PaymentType == Const.PaymentType.Premium
			&& price.CurrencyId == (int)Const.Currency.PremiumSigils)
		{   // 1, Premium Sigils
			currencyImage.sprite = Singleton<SpriteManager>.Instance.GetSpriteByName("header_icon_sigil");
		}
		else if (price.PaymentType == Const.PaymentType.Currency
			 && price.CurrencyId > 0)
		{
			ThriftMasterData.Item item = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Item[price.CurrencyId];
			Singleton<SpriteManager>.Instance.SetItemSprite(currencyImage, item);
		}
	}

	private void RefreshPurchaseCountBadge()
	{
		string maxCollect = string.Empty;
		// maxCollect stays empty when there is no label or no gacha, and MaxPressIndicator can
		// return null; IsNullOrEmpty below hides the container in both cases.
		if (purchaseCount != null && _gacha != null)
		{
			maxCollect = MaxPressIndicator(_gacha.GachaOffers);
			purchaseCount.text = maxCollect;
		}
		if (purchaseCountContainer != null)
		{
			purchaseCountContainer.SetActive(showPurchaseCount && !string.IsNullOrEmpty(maxCollect));
		}
	}

	/// <summary>
	/// Takes the largest spin count over all offers and turns it into badge text, or returns null
	/// when nothing can be spun. For example, 1000 sigils and a premium price of 300 give 1000 /
	/// 300 = 3, so the result is "3". A finite offer that has a currency id, or a premium offer
	/// with a follow-up offer once any count is positive, ends the scan early with "1+".
	/// </summary>
	private string MaxPressIndicator(Gacha.GachaOffer[] gachaOffers)
	{
		int maxCount = 0;
		ASCBalance sigilBalance = SuperNovaModelManager.Instance.Get<ASCBalance>();
		int sigilCount = sigilBalance == null ? 0 : sigilBalance.Balance;
		for (int i = 0; i < gachaOffers.Length; ++i)
		{
			Gacha.CurrencyCost price = gachaOffers[i].CurrentCost;
			if (price.AvailableSpinCount < 0)
			{	// infinite spin. display available repetition times. if repetition times is greater than 99, display MAX_COUNT_STR.
				switch (price.PaymentType)
				{
					case Const.PaymentType.Premium:
						if (price.Price > 0)
						{
							maxCount = Mathf.Max(maxCount, sigilCount / price.Price);
						}
						// maxCount here is the running maximum over every offer checked so far,
						// not only this offer's count.
						if (gachaOffers[i].NextOfferId > 0 && maxCount > 0)
						{
							return ONE_PLUS_STR;
						}
						break;
					case Const.PaymentType.Currency:
						if (price.CurrencyId > 0
							&& price.Price > 0)
						{
							// Integer division rounds down, so 5 items at a price of 2 allow 2
							// spins.
							var itemCount = SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(price.CurrencyId);
							maxCount = Mathf.Max(maxCount, itemCount / price.Price);
						}
						break;
				}
			}
			else if (price.AvailableSpinCount > 0)
			{   // finite spin. without a currency id, display max. available count. otherwise display ONE_PLUS_STR.
				if (price.CurrencyId == 0)
				{
					maxCount = Mathf.Max(maxCount, price.AvailableSpinCount);
				}
				else
				{
					return ONE_PLUS_STR;
				}
			}
		}

		if (maxCount > 0)
		{
			return maxCount <= MAX_SPIN ? maxCount.ToString() : MAX_COUNT_STR;
		}

		return null;
	}

	private void UpdateTimer()
	{
		if (timerValue != null)
		{
			// Shows days, hours, minutes and seconds, each padded to two digits; 90061 seconds
			// left reads "01:01:01:01".
			int serverTime = ServerTime.CurrentServerUnixTime;
			int remainingTime = _gacha.HideAt - serverTime;

			if (remainingTime > 0)
			{
				TimeSpan span = TimeSpan.FromSeconds(remainingTime);
				timerValue.text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", span.Days, span.Hours, span.Minutes, span.Seconds);
			}
			else
			{
				timerValue.text = BBLocalization.Get("ui_expired_timer");
				// Disables the button only when HideAt is positive; a non-positive HideAt leaves
				// interactable as it was.
				button.interactable &= (_gacha.HideAt <= 0);
			}
		}
	}

	public void OnItemClick()
	{
		if (onButtonClick != null)
		{
			onButtonClick(_gacha);
		}
	}
}
