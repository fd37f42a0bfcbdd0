/*
 * Maps a completed transaction response listing bonus items, each with a type, id and quantity.
 */
using Newtonsoft.Json;
using BridaFen.Supernova.Client;


public class TransactionDoneResponse : JsonPatchUpdatable 
{	
	public class BonusData
	{
		[JsonProperty("type")] public int Type;
		[JsonProperty("id")] public int Id;
		[JsonProperty("quantity")] public int Quantity;
	}

	[JsonProperty("bonus")] public BonusData[] Bonus;
}
