/*
 * Describes one reward entry with a type, quantity, description, extra results and an untyped
 * payload, plus a helper that reads the payload as a typed object.
 */
using ThriftMasterData;
using Newtonsoft.Json;
using System;


public class RewardDesc 
{
	public class ProductPayload 
	{
		[JsonProperty("productType")] public Const.ProductType					ProductType								;
		[JsonProperty("productId")] public int									ProductId								;
	}

	[JsonProperty("rewardType")] public Const.RewardType						RewardType								;
	[JsonProperty("payload")] public Object										Payload									;
	[JsonProperty("quantity")] public int										Quantity								;
	[JsonProperty("desc")] public string										Desc									;
	[JsonProperty("extraResults")] public ExtraResult[]							ExtraResults							;

	/// <summary>
	/// Payload arrives as a generic JSON value because it is declared as object; serialising it and
	/// deserialising the result converts it to T, for example ProductPayload.
	/// </summary>
	public T GetPayload<T>() where T : class
	{
		return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(Payload));
	}
}
