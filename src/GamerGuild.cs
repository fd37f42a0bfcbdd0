/*
 * Deserialized per-player guild membership record plus bank counters, with helpers that look up
 * the member's rank privileges in master data and derive remaining bank allowances from key-value
 * config. Every permission check goes through Privilege, so a rank with no master-data row denies
 * every action.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ThriftMasterData;
using BridaFen.Common;
using System;
using GuildConst;
using UnityEngine;
using BridaFen.Supernova.Client;

/// <summary>
/// Bank usage counters; DonateLimit and PurchaseLimit subtract AmberReceived and PurchaseCount from
/// the configured caps.
/// </summary>
public class GamerGuildBank {
	[JsonProperty("amberReceived")] public int AmberReceived { get; set; }
	[JsonProperty("amberFullyRechargeAt")] public int AmberFullyRechargeAt { get; set; }
	[JsonProperty("purchaseCount")] public int PurchaseCount { get; set; }
	[JsonProperty("purchaseFullyRechargeAt")] public int PurchaseFullyRechargeAt { get; set; }
}

public class GuildUgs : UgsBase {

}

public class GamerGuild {
	[JsonProperty("id")] public long Id { get; set; }
	[JsonProperty("name")] public string Name { get; set; }
	[JsonProperty("guildId")] public long GuildId { get; set; }
	[JsonProperty("guildRank")] public Const.GuildRank GuildRank { get; set; }
	[JsonProperty("state")] public Const.GamerGuildState State { get; set; }
	[JsonProperty("stateChangedAt")] public int StateChangedAt { get; set; }
	[JsonProperty("squad")] public List<int> Squad { get; set; }
	[JsonProperty("lastLogin")] public int LastLogin { get; set; }
	[JsonProperty("ep")] public long Ep { get; set; }
	[JsonProperty("eventRank")] public int EventRank { get; set; }
	[JsonProperty("pvpLeague")] public int PvpLeague { get; set; }
	[JsonProperty("bankStats")] public GamerGuildBank BankStats { get; set; }

	public GuildPrivilege Privilege {
		get {
			// Matches the first privilege row whose Rank equals the enum's integer value; null
			// when no row matches.
			return SuperNovaModelManager.Instance.Get<MasterData>().GuildPrivilege.Find(p => p.Rank == (int)GuildRank);
		}
	}

	public bool CanProcessRequest {
		get {
			GuildPrivilege p = Privilege;
			return p != null && p.ProcessRequest;
		}
	}

	public bool CanEdit {
		get {
			GuildPrivilege p = Privilege;
			return p != null && p.Edit;
		}
	}

	public bool CanChangeRank(Const.GuildRank rank) {
		GuildPrivilege p = Privilege;
		return p != null && p.ChangeRank.Contains((int)rank);
	}

	public bool CanKick(Const.GuildRank rank) {
		GuildPrivilege p = Privilege;
		return p != null && p.Kick.Contains((int)rank);
	}

	public int DonateLimit {
		get {
			int limit = KeyValue.GetIntValue("guild_bank_donate_max_amber", 0);
			// Remaining donation room, floored at zero: a cap of 500 with 620 already received
			// gives 0, not -120. Reads BankStats, so bank stats must be present.
			return Math.Max (0, limit - BankStats.AmberReceived);
		}
	}

	public int PurchaseLimit {
		get {
			int limit = KeyValue.GetIntValue("guild_bank_buy_limit", 0);
			return Math.Max (0, limit - BankStats.PurchaseCount);
		}
	}

	float CalculateRecoverRate(string key) {
		// A missing or empty config value throws instead of falling back to a default rate.
		string val = KeyValue.GetValue(key, null);
		if(string.IsNullOrEmpty(val)) {
			throw new ArgumentException(key + " not defined in keyvalue");
		}
		return Convert.ToSingle(val);
	}

	/// <summary>
	/// Returns max once recoverAt has passed; otherwise subtracts the remaining seconds divided by
	/// the rate. Example: max 80, 100 seconds left, rate 2 gives ceil(50) = 50, so 30, then clamped
	/// to 0..max.
	/// </summary>
	int CalculatePurchaseLimit(int recoverAt, int max, float recoverRate) {
		int now = ServerTime.CurrentServerUnixTime;
		if(recoverAt <= now) {
			return max;
		}
		int seconds = Mathf.CeilToInt((recoverAt - now) / recoverRate);
		int amberLeft = max - seconds;
		return Mathf.Clamp(amberLeft, 0, max);
	}
}
