/*
 * Deserialized public guild record with URL-escaped name and description, per-event data keyed by
 * event id text, and a static mapping from guild error codes to localized messages that the scene
 * controller's error popup uses.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ThriftMasterData;
using System;
using BridaFen.Common;
using GuildConst;

public class Guild {
	[JsonProperty("id")] public long Id { get; set; }
	[JsonProperty("displayName")] public string Name { get; set; } //<--CAREFUL! DO NOT USE THIS PROPERTY. USE DISPLAY NAME, BECAUSE THE NAME IS URL-COMPATIBLE! 
	public string DisplayName  {
		// Decodes the percent-escaped stored name, e.g. My%20Guild becomes My Guild.
		get { return Uri.UnescapeDataString(Name); }
	}
	[JsonProperty("description")] public string Description { get; set; } //<--CAREFUL! DO NOT USE THIS PROPERTY. USE DISPLAY DESCRIPTION, BECAUSE THE DESCRIPTION IS URL-SAFE! 
	public string DisplayDescription {
		get { return Uri.UnescapeDataString(Description); }
	}
	[JsonProperty("iconId")] public int Icon { get; set; }
	[JsonProperty("locked")] public bool Locked { get; set; }
	[JsonProperty("memberCount")] public int MemberCount { get; set; }
	[JsonProperty("giftCount")] public int GiftCount { get; set; }
	[JsonProperty("createdAt")] public int CreatedAt { get; set; }
	[JsonProperty("chatChannel")] public string ChatChannel { get; set; }
	[JsonProperty("ugsChannel")] public string UgsChannel { get; set; }
	/// <summary>
	/// Keyed by the event id as a string, so lookups must convert the int id first.
	/// </summary>
	[JsonProperty("eventData")] public Dictionary<string, GuildEventData> GuildEventData { get; set; }

	//helper to get guild event data
	public GuildEventData GetGuildEventData(int eventId) {
		GuildEventData eventData = null;
		// A response without eventData leaves the dictionary null; this guard returns null instead
		// of dereferencing it.
		if(GuildEventData != null) {
			// Looks up the id's decimal text, passing null as the fallback.
			eventData = GuildEventData.TryGetValue (eventId.ToString (), null);
		}
		return eventData;
	}

	/// <summary>
	/// Codes not listed below fall through to the code's decimal text, so the popup still shows
	/// something identifiable.
	/// </summary>
	public static string ErrorCodeToString(int errorCode) {
		switch (errorCode) {
			case (int)ApplicationError.ERROR_INVALID_GUILD_NAME:
				return BBLocalization.Get("error_guild_invalid_name_desc");
			case (int)ApplicationError.ERROR_PROFANITY:
				return BBLocalization.Get("error_guild_profanity");
			case (int)ApplicationError.ERROR_GAMER_NOT_IN_GUILD:
				return BBLocalization.Get("error_gamer_has_no_guild");
			case (int)ApplicationError.ERROR_GUILD_ALREADY_EXISTS:
				return BBLocalization.Get("error_guild_already_exists");
			case (int)ApplicationError.ERROR_GUILD_DOES_NOT_EXIST:
				return BBLocalization.Get("error_guild_does_not_exist");
			case (int)ApplicationError.ERROR_ILLEGAL_GUILD_OPERATION:
				return BBLocalization.Get("error_guild_action_not_allowed");
			case (int)ApplicationError.ERROR_GAMER_ALREADY_IN_GUILD:
				return BBLocalization.Get("error_gamer_already_in_guild");
			case (int)ApplicationError.ERROR_GUILD_FULL:
				return BBLocalization.Get("error_guild_full");
		}
		return errorCode.ToString();
	}
}
