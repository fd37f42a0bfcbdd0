/*
 * Maps a sync response carrying reward entries (product type, id and quantity) and named integer
 * effects. Its SyncResponse base writes the gamer fields into the shared model store.
 */
using Newtonsoft.Json;
using BridaFen.Supernova.Client;


public class ResearchCompleteResponse : SyncResponse
{
	public class Reward 
	{
		[JsonProperty("productType")] public int								ProductType										{ get; set; }
		[JsonProperty("productId")] public int									ProductId										{ get; set; }
		[JsonProperty("quantity")] public int									Quantity										{ get; set; }
	}

	public class Effect 
	{
		[JsonProperty("effectName")] public string								EffectName										{ get; set; }
		[JsonProperty("effectValue")] public int								EffectValue										{ get; set; }
	}

	[JsonProperty("rewards")] public Reward[]									Rewards											{ get; set; }
	[JsonProperty("effects")] public Effect[]									Effects											{ get; set; }
}
