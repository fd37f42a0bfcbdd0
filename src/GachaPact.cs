/*
 * A Unity component that shows one gacha offer as a card. Setting the GachaOffer property fills in
 * the price, title and icon from the offer's current cost, then refreshes the countdown. Start
 * watches for balance and gamer changes and redraws the card by reassigning the same offer. Update
 * refreshes the timer about once a second, and a click passes the offer to any onButtonClick
 * listener.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BridaFen.MVP;
using BridaFen.Common;
using static Gacha;
using ThriftMasterData;

public class GachaPact : MonoBehaviour {
  public Text name;
  public Text price;
  public Image icon;
  public Text timer;
  public BBButton button;

  public int order = 1;

  float timeElapsed;

  Gacha.GachaOffer gachaOffer;
  public Gacha.GachaOffer GachaOffer {
    get { return gachaOffer; }
    set {
      this.gachaOffer = value;
      CurrencyCost cost = gachaOffer.CurrentCost;
      if (cost.Price > 0) {
        price.text = cost.Price.ToString();
      } else if (cost.AvailableSpinCount == 0) {
        price.text = string.Empty;
      } else {
        price.text = string.Empty;
      }

      // A cost with no currency and no price is shown as the daily pact.
      if (cost.CurrencyId == 0 && cost.Price == 0) {
        name.text = BBLocalization.Get("ui_gacha_daily");
      } else {
        int spinCount = GachaOffer.SpinCount;
        // The title is pluralised by spin count: 1 gives "1 Pact", 10 gives "10 Pacts".
        name.text = string.Format("{0} Pact{1}", spinCount, spinCount <= 1 ? string.Empty : "s");
      }

      if (cost.PaymentType == Const.PaymentType.Premium) {
        BBUtils.SetImageAlpha(icon, 1.0f);
        icon.sprite = SpriteManager.Instance.GetSpriteByName("header_icon_sigil");
      } else if (cost.PaymentType == Const.PaymentType.Currency) {
        // The icon is hidden for a free currency cost, or when both the spin count and the
        // currency id are zero.
        if ((cost.AvailableSpinCount == 0 && cost.CurrencyId == 0) || cost.Price <= 0) {
          BBUtils.SetImageAlpha(icon, 0.0f);
          icon.sprite = null;
        } else {
          BBUtils.SetImageAlpha(icon, 1.0f);
          ThriftMasterData.Item item = SuperNovaModelManager.Instance.Get<MasterData>().Item[cost.CurrencyId];
          SpriteManager.Instance.SetItemSprite(icon, item);
        }
      } else {
        BBUtils.SetImageAlpha(icon, 0.0f);
        icon.sprite = null;
      }

      UpdateTimer();
    }
  }

  void Start() {
    BB2SupernovaModelHandler handler = SuperNovaModelManager.Instance as BB2SupernovaModelHandler;
    StartCoroutine(handler.OnChange<ASCBalance>(0.1f, (balance) => { UpdateBalance(); }));
    StartCoroutine(handler.OnChange<Gamer>(0.1f, (gamer) => { UpdateBalance(); }));
  }

  void UpdateBalance() {
    if (gachaOffer != null) {
      // Reassigning the offer runs the setter again, so the texts and icon pick up the new
      // balance.
      GachaOffer = gachaOffer;
    }
  }

  public event Action<Gacha.GachaOffer> onButtonClick;

  void Update() {
    this.timeElapsed += Time.deltaTime;
    if(this.timeElapsed >= 1.0f) {
      UpdateTimer();
      // The counter is reset to zero rather than reduced by one second, so the leftover fraction
      // is dropped.
      timeElapsed = 0.0f;
    }
  }

  public void OnClick() {
    if( onButtonClick != null) {
      onButtonClick(this.gachaOffer);
    }
  }

  void UpdateTimer() {
    if( timer) {
      if(gachaOffer.IsAvailableTerm) {
        long timeLeft = gachaOffer.TimeLeft;
        if(timeLeft < 0) {
          this.timer.text = string.Empty;
        } else {
          // For example, 93784 seconds is 1 day, 2 hours, 3 minutes and 4 seconds, shown as
          // "01:02:03:04".
          TimeSpan timespan = TimeSpan.FromSeconds((double)timeLeft);
          this.timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", timespan.Days, timespan.Hours, timespan.Minutes, timespan.Seconds);
        }
      } else {
        this.timer.gameObject.SetActive(false);
        this.button.interactable = false;
      }
    }
  }

}
