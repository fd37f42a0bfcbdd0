/*
 * Models the server's reply to an achievement claim as a SyncResponse that carries the granted
 * rewards, each with product id, type, quantity and nested extra results; GetAllExtraResults
 * gathers those nested results into one flat array.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class AchievementClaimResponse : SyncResponse {
  public class Reward {
    [JsonProperty("productId")]
    public int ProductId { get; set; }
    [JsonProperty("productType")]
    public int ProductType { get; set; }
    [JsonProperty("quantity")]
    public int Quantity { get; set; }
    [JsonProperty("extraResults")]
    public ExtraResult[] ExtraResults { get; set; }
  }

  [JsonProperty("rewards")]
  public Reward[] Rewards { get; set; }

  /// <summary>
  /// Skips a null reward list, null rewards and null ExtraResults, so it returns an empty array
  /// instead of null when there is nothing to collect.
  /// </summary>
  public ExtraResult[] GetAllExtraResults() {
    var results = new List<ExtraResult>();

    if (Rewards != null) {
      foreach (var reward in Rewards) {
        if (reward != null && reward.ExtraResults != null) {
          results.AddRange(reward.ExtraResults);
        }
      }
    }

    return results.ToArray();
  }
}
