/*
 * Models gacha definitions and their offers as read from JSON, and derives what the client shows
 * and charges from them. A gacha picks its primary offer. It checks a global purchase cap against
 * the GachaSync model that GachaRefreshResponse stores in SuperNovaModelManager. Each GachaOffer
 * turns its raw fields into start and end times, either from Unix timestamps or from hours on the
 * current day shifted by a master-data offset. It also reports visibility against server time and
 * chooses between its primary and secondary price by the player's balance, returning the choice as
 * a CurrencyCost.
 */
using System;
using Newtonsoft.Json;
using BridaFen.Supernova.Client;
using BridaFen.Common;

public class Gacha
{
	[JsonProperty("id")]
	public int Id { get; set; }
	[JsonProperty("name")]
	public string Name { get; set; }
	[JsonProperty("bgImageId")]
	public int BgImageId { get; set; }
	[JsonProperty("cellBgImageId")]
	public int CellBgImageId { get; set; }
	[JsonProperty("description")]
	public string Description { get; set; }
	[JsonProperty("gachaType")]
	public int GachaTypy { get; set; }
	[JsonProperty("startAt")]
	public int StartAt { get; set; }
	[JsonProperty("endAt")]
	public int EndAt { get; set; }
	[JsonProperty("displayOrder")]
	public int DisplayOrder { get; set; }
	[JsonProperty("gachaTab")]
	public string GachaTab { get; set; }
	/// <summary>
	/// Offers of this gacha; the array may be null or empty, which GetPrimaryOffer answers with
	/// null.
	/// </summary>
	[JsonProperty("gachaOffers")]
	public GachaOffer[] GachaOffers { get; set; }
	[JsonProperty("featured")]
	public bool Featured { get; set; }
	[JsonProperty("hideAt")]
	public int HideAt { get; set; }
	
	/// <summary>
	/// Returns the first offer whose Primary flag is set; if none is flagged the first offer is
	/// used, and a null or empty array gives null.
	/// </summary>
	public GachaOffer GetPrimaryOffer()
	{
		if(GachaOffers != null && GachaOffers.Length > 0)
		{
			foreach(GachaOffer goffer in GachaOffers)
			{
				if(goffer.Primary)
				{
					return goffer;
				}
			}
			return GachaOffers[0];
		}
		return null;
	}
	
	/// <summary>
	/// True only when the synced entry for this gacha has a positive Max that Purchased has
	/// reached: Max 100 with Purchased 100 is sold out, while Max 0 means no cap. A missing model,
	/// map or entry counts as not sold out.
	/// </summary>
	public bool IsSoldOutByGlobalLimit
	{
		get {
			GachaSync gachaSync = BridaFen.Common.SuperNovaModelManager.Instance.Get<GachaSync>();
			// The synced map is keyed by the id as a string, so the int id is converted before
			// lookup.
			string id = Id.ToString();
			if(gachaSync != null && gachaSync.GachaRefreshInfo != null && gachaSync.GachaRefreshInfo.ContainsKey(id))
			{
				GachaSync.GachaRefreshItem gachaStatus = gachaSync.GachaRefreshInfo[id];
				if (gachaStatus.Max > 0 && gachaStatus.Max <= gachaStatus.Purchased)
				{
					return true;
				}
			}
			return false;
		}
	}

	public class PreviewProduct {
		
		[JsonProperty("productType")]
		public int ProductType { get; set; }

		[JsonProperty("productId")]
		public int ProductId { get; set; }
	}

	/// <summary>
	/// Result of GachaOffer.CurrentCost; private setters leave the constructor as the only place
	/// values are assigned.
	/// </summary>
	public class CurrencyCost
	{
		public CurrencyCost(Const.PaymentType paymentType, int currencyId, int price, int availableSpinCount)
		{
			PaymentType = paymentType;
			CurrencyId = currencyId;
			Price = price;
			AvailableSpinCount = availableSpinCount;
		}

		public Const.PaymentType PaymentType{get; private set;}		
		public int CurrencyId {get; private set;}
		public int Price {get; private set;}
		public int AvailableSpinCount {get; private set;}
	}
	
	/// <summary>
	/// The gacha offer.
	/// </summary>
	public class GachaOffer
	{
		
		/// <summary>
		/// Takes today's UTC midnight and adds the given hour plus the gacha_timezone_offset
		/// master-data value in hours, which may be fractional; with hour 4 and offset -9 the
		/// result is 19:00 UTC on the previous day.
		/// </summary>
		public static DateTime GetDailyStartTime(int hour)
		{
			TimeSpan hourSpan = TimeSpan.FromHours(hour);
			TimeSpan timezoneSpan = TimeSpan.FromHours(double.Parse(ThriftMasterData.KeyValue.GetValue("gacha_timezone_offset", null)));
			DateTime cur = DateTime.UtcNow;
			DateTime utcTime = new DateTime(cur.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
			return (utcTime + hourSpan + timezoneSpan);
		}
		
		[JsonProperty("id")]
		public int Id { get; set; }
		
		[JsonProperty("name")]
		public string Name { get; set; }
		
		[JsonProperty("expireAt")]
		public long ExpireAt { get; set; }
		
		[JsonProperty("maxBatchOfferClaim")]
		public int MaxBatchOfferClaim { get; set; }
		
		[JsonProperty("displayOrder")]
		public int DisplayOrder { get; set; }
		
		[JsonProperty("showConfirmationPopup")]
		public string ShowConfirmationPopup { get; set; }
		
		[JsonProperty("startAt")]
		public long StartAt { get; set; }

		[JsonProperty("endAt")]
		public long EndAt { get; set; }

		[JsonProperty("startHour")]
		public int StartHour { get; set; }
		
		[JsonProperty("endHour")]
		public int EndHour { get; set; }

		[JsonProperty("currencyId")]
		public int CurrencyId { get; set; }
		
		[JsonProperty("priority")]
		public int Priority { get; set; }
		
		[JsonProperty("previewsBuckets")]
		public int[] PreviewsBuckets { get; set; }
		
		[JsonProperty("prefabFilepath")]
		public string PrefabFilepath { get; set; }
		
		[JsonProperty("gachaWeightId")]
		public int GachaWeightId { get; set; }

		[JsonProperty("price")]
		public int Price { get; set; }
		
		[JsonProperty("paymentType")]
		public int PaymentType { get; set; }
		
		[JsonProperty("offerClaimLimit")]
		public int OfferClaimLimit { get; set; }

		[JsonProperty("spinCount")]
		public int SpinCount { get; set; }

		[JsonProperty("nextOfferId")]
		public int NextOfferId { get; set; }

		[JsonProperty("offerClaimLimitType")]
		public int OfferClaimLimitType { get; set; }

		[JsonProperty("gachaId")]
		public int GachaId { get; set; }
		
		[JsonProperty("availableSpinCount")]
		public int AvailableSpinCount { get; set; }
		
		[JsonProperty("previewsProducts")]
		public PreviewProduct[] PreviewProducts { get; set;}

		[JsonProperty("extras")]
		public GachaExtra[] Extras { get; set;}

		[JsonProperty("primary")]
		public bool Primary { get; set; }

		[JsonProperty("hideAt")]
		public long HideAt { get; set; }
		
		[JsonProperty("secondaryPaymentType")]
		public int SecondaryPaymentType { get; set; }

		[JsonProperty("secondaryCurrencyId")]
		public int SecondaryCurrencyId { get; set; }

		[JsonProperty("secondaryPrice")]
		public int SecondaryPrice { get; set; }

		[JsonProperty("availableSecondarySpinCount")]
		public int SecondaryAvailableSpinCount { get; set; }

		public DateTime StartTime {
			get {
				// When OfferClaimLimitType is 3, both ends are recomputed on every read for the
				// current day from StartHour and EndHour instead of the stored timestamps.
				if (OfferClaimLimitType == 3) {
					return GetDailyStartTime(StartHour);
				} else {
					return ServerTime.UnixTimeStampToDateTime(StartAt);
				}
			}
		}

		public DateTime EndTime {
			get {
				if (OfferClaimLimitType == 3) {
					return GetDailyStartTime(EndHour);
				} else {
					return ServerTime.UnixTimeStampToDateTime(EndAt);
				}
			}
		}

		public bool IsAvailableTerm {
			get {
				// A negative HideAt means the offer is never hidden; otherwise it stays available
				// until server time reaches HideAt, and the equal moment already counts as hidden.
				return this.HideAt < 0 || this.HideAt > ServerTime.CurrentServerUnixTime;
			}
		}

		public long TimeLeft {
			get {
				// Uses the same convention as IsAvailableTerm: -1 marks no hide time, and the
				// difference can be zero or negative once HideAt has passed.
				if (this.HideAt < 0) {
					return -1;
				}
				return this.HideAt - ServerTime.CurrentServerUnixTime;
			}
		}

		public CurrencyCost CurrentCost {
			get {
				Const.PaymentType paymentType = (Const.PaymentType) PaymentType;
				int currencyId = CurrencyId;
				int price = Price;
				int availableSpinCount = AvailableSpinCount;

				// A secondary price applies only when SecondaryPaymentType is non-zero; otherwise
				// the primary fields are returned unchanged.
				if (SecondaryPaymentType != 0) {
					long userCurrency = 0;
					// Premium, or Currency with id 0, is paid from the ASCBalance model, counted
					// as zero when it is not loaded; a positive currency id reads the player's
					// item balance instead.
					if (paymentType == Const.PaymentType.Premium || (paymentType == Const.PaymentType.Currency && currencyId == 0)) {
						ASCBalance aSCBalance = SuperNovaModelManager.Instance.Get<ASCBalance>();
						if (aSCBalance != null) {
							userCurrency = aSCBalance.Balance;
						}
					} else if (paymentType == Const.PaymentType.Currency && currencyId > 0) {
						userCurrency = SuperNovaModelManager.Instance.Get<Gamer>().ItemBalance(currencyId);
					}

					// Switches all four fields to the secondary set when the balance cannot cover
					// the primary price: price 300 with balance 250 switches, balance 300 keeps
					// the primary. Payment types matched by neither branch leave the balance at 0,
					// so any positive price switches.
					if (userCurrency < price) {
						paymentType = (Const.PaymentType) SecondaryPaymentType;
						currencyId = SecondaryCurrencyId;
						price = SecondaryPrice;
						availableSpinCount = SecondaryAvailableSpinCount;
					}
				}

				return new CurrencyCost(paymentType, currencyId, price, availableSpinCount);
			}
		}
	}
}
