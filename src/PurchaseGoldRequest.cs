using Newtonsoft.Json;

/// <summary>
/// Body of /purchase/product: the gold pack (master-data Purchase id) bought with premium currency.
/// </summary>
public class PurchaseGoldRequest
{
	[JsonProperty("productId")]
	public int ProductId { get; set; }

	public PurchaseGoldRequest(int productId)
	{
		ProductId = productId;
	}
}
