/*
 * Loads the player's gift list from the server into GiftDatas, keyed by gift id, and claims gifts
 * one at a time or all at once. RequestGiftList fills the dictionary and then raises refreshView.
 * Each claim callback first adds claimed results of type 4 to the ASCBalance model, then reduces
 * or removes the matching GiftDatas entries. Claim-all also compares per-category totals of the
 * held gifts with the totals the server reports, to say which cap blocked a claim. The single-gift
 * GetClaimOutcome lets callers check caps before claiming.
 */
using System;
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using GiftScene;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using static Const;

public class GiftSceneModel
{
	/// <summary>
	/// Raised after each gift-list response is applied, including when the list comes back empty.
	/// </summary>
	public event Action refreshView;

	/// <summary>
	/// Replaced with a new dictionary on each RequestGiftList and trimmed in place by claim
	/// responses.
	/// </summary>
	public Dictionary<int, GiftData> GiftDatas { get; protected set; }

	public void RequestGiftList()
	{
		// The reset happens before the request, so until the callback runs, readers see an empty
		// dictionary rather than the previous list.
		GiftDatas = new Dictionary<int, GiftData>();
		Singleton<BBRequest>.Instance.Get<SupernovaResponseData<GiftListResponse>>("/gift/list", delegate (SupernovaResponseData<GiftListResponse> response)
		{
			if (0 < response.Result.Gifts.Length)
			{
				// Reverses the response array in place, so gifts are inserted in the opposite
				// order from the server's.
				if (ThriftMasterData.AvailableFeature.IsFeatureAvailable(AvailableFeatures.GiftReverseSort))
				{
					Array.Reverse(response.Result.Gifts);
				}
				foreach (GiftListResponse.Gift gift in response.Result.Gifts)
				{
					// Dictionary.Add throws if two gifts in one response share an Id.
					GiftDatas.Add(gift.Id, new GiftData(gift));
				}
			}

			refreshView?.Invoke();
		});
	}

	public void ClaimSingleGift(GiftData giftData, Action<GiftClaimResponse> onComplete)
	{
		// The JSON body is built by concatenation and sends the gift id as a quoted string under
		// claimId.
		var data = "{\"claimId\" : \"" + giftData.giftId + "\"}";
		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<GiftClaimResponse>>("/gift/claim", data, delegate (SupernovaResponseData<GiftClaimResponse> response)
		{
			if (response != null)
			{
				// The balance is updated before the local list is trimmed, and both steps read the
				// same claimed results.
				UpdateASC(response.Result.GiftClaimedResults);
				ApplyClaimResult(response.Result.GiftClaimedResults);

				onComplete?.Invoke(response.Result);
			}
		});
	}

	public void ClaimAllGifts(Action<GiftClaimResponse, ClaimOutcome> onComplete)
	{
		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<GiftClaimResponse>>("/gift/claimAll", null, delegate (SupernovaResponseData<GiftClaimResponse> response)
		{
			var claimResult = ClaimOutcome.Success;
			if (response.Success)
			{
				// Held totals must be counted before ApplyClaimResult removes claimed entries.
				// Example: holding 3 souls while the server claims 1 gives held 3 against claimed
				// 1, so the result is SoulFull if the soul cap is reached.
				ClaimCount requestCount = GetClaimCount(response.Result.GiftClaimedResults);
				ClaimCount giftCount = GetClaimCount(GiftDatas.Values.ToList());
				// The held totals go in as requested and the server's totals go in as claimed.
				claimResult = GetClaimOutcome(giftCount, requestCount);
				UpdateASC(response.Result.GiftClaimedResults);
				ApplyClaimResult(response.Result.GiftClaimedResults);
			}

			// Runs on failure too, and then the outcome stays Success.
			onComplete?.Invoke(response.Result, claimResult);
		});
	}

	/// <summary>
	/// Checks souls, then gears, then characters, and the first match wins. A character gift counts
	/// as blocked only when the player neither owns it nor has it in GamerCharacterStorage and is
	/// at the character cap.
	/// </summary>
	public ClaimOutcome GetClaimOutcome(GiftData giftData)
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		GamerCharacterStorage gamerCharacterStorage = SuperNovaModelManager.Instance.Get<GamerCharacterStorage>();

		if ((giftData.productType == ProductType.Soul) && gamer.HasMaxSouls())
			return ClaimOutcome.SoulFull;

		if ((giftData.productType == ProductType.Gear) && gamer.HasMaxGears())
			return ClaimOutcome.GearFull;

		if ((giftData.productType == ProductType.Character) &&
			!gamer.OwnsCharacter(giftData.productId) && (gamerCharacterStorage.GetCharacter(giftData.productId) == null) &&
			gamer.HasMaxCharacters())
			return ClaimOutcome.CharacterFull;

		return ClaimOutcome.Success;
	}

	/// <summary>
	/// Reports a cap only when fewer of a category were claimed than requested and that cap is
	/// reached, checking characters, then souls, then gears. Example: requested 2 characters,
	/// claimed 0, at the character cap gives CharacterFull even if souls were also short.
	/// </summary>
	protected ClaimOutcome GetClaimOutcome(ClaimCount requested, ClaimCount claimed)
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();

		if ((requested.Chars > claimed.Chars) && gamer.HasMaxCharacters())
			return ClaimOutcome.CharacterFull;

		if ((requested.Souls > claimed.Souls) && gamer.HasMaxSouls())
			return ClaimOutcome.SoulFull;

		if ((requested.Gears > claimed.Gears) && gamer.HasMaxGears())
			return ClaimOutcome.GearFull;

		return ClaimOutcome.Success;

	}

	/// <summary>
	/// Subtracts each claimed quantity from the held gift with the same id. Example: held 5 and
	/// claimed 2 leaves 3, while held 2 and claimed 2 or 3 removes the gift. Ids not in GiftDatas
	/// are ignored.
	/// </summary>
	protected void ApplyClaimResult(GiftClaimResponse.GiftClaimedResult[] results)
	{
		foreach (var result in results)
		{
			if (GiftDatas.ContainsKey(result.Id))
			{
				// GiftData is a class, so changing data.quantity updates the stored entry
				// directly.
				var data = GiftDatas[result.Id];

				if (data.quantity > result.Quantity)
				{
					data.quantity -= result.Quantity;
				}
				else
				{
					GiftDatas.Remove(result.Id);
				}
			}
		}
	}

	/// <summary>
	/// Adds up the quantities of results whose Type is 4 and adds the sum to the ASCBalance model,
	/// then stores the model back. It does nothing when no ASCBalance is present, and it still logs
	/// and stores when the sum is zero.
	/// </summary>
	private void UpdateASC(GiftClaimResponse.GiftClaimedResult[] results)
	{
		ASCBalance ascBalance = SuperNovaModelManager.Instance.Get<ASCBalance>();
		if (ascBalance != null)
		{
			int ascAdjustment = 0;
			foreach (GiftClaimResponse.GiftClaimedResult result in results)
			{
				if (result.Type == 4)
				{
					ascAdjustment += result.Quantity;
				}
			}
			ascBalance.Balance += ascAdjustment;
			Log.Info("Updating balance to " + ascBalance.Balance);
			SuperNovaModelManager.Instance.Set(ascBalance);
		}
	}

	/// <summary>
	/// Types other than Character, Soul and Gear are skipped.
	/// </summary>
	private ClaimCount GetClaimCount(GiftClaimResponse.GiftClaimedResult[] gifts)
	{
		ClaimCount count = new ClaimCount();

		foreach (var gift in gifts)
		{
			switch ((ProductType) gift.Type)
			{
				case ProductType.Character : count.Chars += gift.Quantity; break;
				case ProductType.Soul : count.Souls += gift.Quantity; break;
				case ProductType.Gear : count.Gears += gift.Quantity; break;
			}
		}

		return count;
	}

	private ClaimCount GetClaimCount(List<GiftData> gifts)
	{
		ClaimCount count = new ClaimCount();

		foreach (var gift in gifts)
		{
			switch (gift.productType)
			{
				case ProductType.Character : count.Chars += gift.quantity; break;
				case ProductType.Soul : count.Souls += gift.quantity; break;
				case ProductType.Gear : count.Gears += gift.quantity; break;
			}
		}

		return count;
	}

	public class GiftData
	{
		public int giftId;
		public ProductType productType;
		public int productId;
		public int quantity;
		public string title;
		public string desc;
		public TimeSpan timeLeft;

		public GiftData() { }

		public GiftData(GiftListResponse.Gift gift)
		{
			giftId      = gift.Id;
			productType = (ProductType)gift.Type;
			productId   = gift.Value;
			// Time until expiry measured against server time, which is negative once the gift has
			// expired.
			timeLeft    = ServerTime.UnixTimeStampToDateTime(gift.ExpireAt) - ServerTime.CurrentServerTime;
			quantity    = gift.Quantity;
			// The title is looked up from master data, so MasterData must be loaded before gifts
			// are built.
			title       = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().GetProductName(productType, productId);
			desc        = gift.Msg;
		}
	}

	/// <summary>
	/// A struct, so each GetClaimCount returns its own copy of the totals.
	/// </summary>
	protected struct ClaimCount
	{
		public int Chars;
		public int Gears;
		public int Souls;
	}

	public enum ClaimOutcome
	{
		Success = 0,
		CharacterFull = 1,
		GearFull = 2,
		SoulFull = 3
	}
}
