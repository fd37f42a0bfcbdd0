/*
 * Response wrapper whose payload is the single gacha under the gacha key.
 */
using UnityEngine;
using Newtonsoft.Json;

public class GachaDetailResponse : SyncResponse
{
	[JsonProperty("gacha")]
	public Gacha GachaDetail { get; set; }
}
