/*
 * JSON shapes for the guild bank product list, where each product has a type, an id and a quantity
 * read from camel-case keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class GuildBankListResponse : GuildResponse
{
    [JsonProperty("products")]
    public List<GuildBankResponseItem> Products { get; set; }
}

public class GuildBankResponseItem
{
    [JsonProperty("productType")]
    public int ProductType { get; set; }

    [JsonProperty("productId")]
    public int ProductId { get; set; }

    [JsonProperty("quantity")]
    public int Quantity { get; set; }
}
