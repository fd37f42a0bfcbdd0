using System.Collections.Generic;
using BridaFen.Common;

namespace ThriftMasterData
{
  /// <summary>
  /// The leaderboard reward buckets: each row gives its reward to the ranks from BucketUpper (the
  /// best) down to BucketLower. The rows carry no event or point type, so every event reads the same
  /// buckets.
  /// </summary>
  public partial class LeaderboardRewards
  {
    /// <summary>
    /// The first reward item of the bucket holding the rank; null when no bucket holds it (an
    /// unranked 0 included).
    /// </summary>
    public static GamerReward.RewardItem GetCurrentGamerRewardItem(int eventId, int rank, Const.EventPointType type)
    {
      foreach (LeaderboardRewards bucket in SuperNovaModelManager.Instance.Get<MasterData>().LeaderboardRewards.Values) {
        if (bucket.BucketUpper <= rank && rank <= bucket.BucketLower) {
          List<GamerReward.RewardItem> items = new GamerReward(bucket.RewardId).GetRewardItemList();
          return items.Count > 0 ? items[0] : null;
        }
      }
      return null;
    }
  }
}
