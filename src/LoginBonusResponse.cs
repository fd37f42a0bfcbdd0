using Pathfinding.Serialization.JsonFx;

/// <summary>
/// A response class for the Login Bonus API end-point.
/// </summary>
public class LoginBonusResponse : GamerSyncResponse
{
	/// <summary>
	/// A <see cref="LoginBonus">LoginBonus</see> result.
	/// </summary>
	public class ClaimResult
	{
		/// <summary>
		/// <c>true</c> if day has changed and a new LoginBonus is obtainable, <c>false</c> otherwise.
		/// </summary>
		[JsonName("hasDayChanged")]
		public bool HasDayChanged;

		/// <summary>
		/// The id of the current campaign.
		/// </summary>
		[JsonName("campaignId")]
		public int CampaignId;
	}
	
	/// <summary>
	/// A gift obtained with a LoginBonus or EventLoginBonus qualifying the recipient to its gifting.
	/// </summary>
	public class ClaimGift
	{
		/// <summary>
		/// A gift identifier. Can be used to determine the item to grant to a recipient.
		/// </summary>
		[JsonName("id")]
		public int Id;

		/// <summary>
		/// A product type
		/// </summary>
		[JsonName("type")]
		public int Type;

		/// <summary>
		/// A product value
		/// </summary>
		[JsonName("value")]
		public int Value;

		/// <summary>
		/// A quantity of item to gift.
		/// </summary>
		[JsonName("quantity")]
		public int Quantity;

		/// <summary>
		/// Expired date of the gift in epoch second.
		/// </summary>
		[JsonName("expireAt")]
		public int ExpireAt;

		/// <summary>
		/// Receive date of the gift in epoch second.
		/// </summary>
		[JsonName("receivedAt")]
		public int ReceivedAt;
	}

	/// <summary>
	/// A collection of <see cref="ClaimResult">ClaimResult</see>.
	/// </summary>
	[JsonName("claimResults")]
	public ClaimResult[] ClaimResults;

	/// <summary>
	/// A collection of <see cref="ClaimGift">ClaimGift</see>.
	/// </summary>
	[JsonName("claimGifts")]
	public ClaimGift[] ClaimGifts;
}
