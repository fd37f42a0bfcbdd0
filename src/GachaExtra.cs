/*
 * JSON model of an extra product attached to an offer, with its quantity and probability.
 */
using Newtonsoft.Json;

public class GachaExtra {

	[JsonProperty("productType")]
	public int ProductType { get; set; }

	[JsonProperty("productId")]
	public int ProductId { get; set; }

	[JsonProperty("quantity")]
	public int Quantity { get; set; }

	[JsonProperty("probability")]
	public float Probability { get; set; }
}
