/*
 * Holds per-gacha global purchase counts and caps keyed by the gacha id as a string;
 * GachaRefreshResponse fills it and Gacha reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GachaSync
{
	public Dictionary<string, GachaRefreshItem> GachaRefreshInfo { get; set; }

	public class GachaRefreshItem
	{
		[JsonProperty("purchased")]
		public int Purchased { get; set; }

		[JsonProperty("max")]
		public int Max { get; set; }

		[JsonProperty("commanderName")]
		public string CommanderName { get; set; }

		[JsonProperty("commanderId")]
		public int CommanderId { get; set; }
	}
}
