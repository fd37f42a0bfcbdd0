using System.Collections.Generic;
using BridaFen.Common;

namespace ThriftMasterData
{
  /// <summary>
  /// The event-point reward steps: each row gives its reward once the event points reach its
  /// EpThreshold. The rows carry no event or point type, so every event reads the same steps.
  /// </summary>
  public partial class EpRewards
  {
    private static List<EpRewards> Steps()
    {
      var steps = new List<EpRewards>(SuperNovaModelManager.Instance.Get<MasterData>().EpRewards.Values);
      steps.Sort((a, b) => a.EpThreshold.CompareTo(b.EpThreshold));
      return steps;
    }

    /// <summary>
    /// The first step above the score; null when the score has reached every step.
    /// </summary>
    public static EpRewards GetNextReward(int eventId, long score, Const.EventPointType type)
    {
      foreach (EpRewards step in Steps()) {
        if (step.EpThreshold > score) {
          return step;
        }
      }
      return null;
    }

    /// <summary>
    /// The threshold of the last step the score has reached (where the bar to the next step starts); 0 before the first.
    /// </summary>
    public static long GetStartRewardEp(int eventId, long score, Const.EventPointType type)
    {
      long start = 0;
      foreach (EpRewards step in Steps()) {
        if (step.EpThreshold <= score) {
          start = step.EpThreshold;
        }
      }
      return start;
    }

    /// <summary>
    /// The points still missing to the next step, and that step's first reward item (null, and 0 points, when none is left).
    /// </summary>
    public static long GetNextGamerRewardItem(int eventId, long score, Const.EventPointType type, out GamerReward.RewardItem item)
    {
      item = null;
      EpRewards next = GetNextReward(eventId, score, type);
      if (next == null) {
        return 0;
      }
      List<GamerReward.RewardItem> items = new GamerReward(next.RewardId).GetRewardItemList();
      item = items.Count > 0 ? items[0] : null;
      return next.EpThreshold - score;
    }

    /// <summary>
    /// A cut-in per reward item of the steps passed going from scoreBefore to scoreAfter.
    /// </summary>
    public static RewardParam[] RewardCutinsBetweenScores(string title, int eventId, long scoreBefore, long scoreAfter, Const.EventPointType type)
    {
      var cutins = new List<RewardParam>();
      foreach (EpRewards step in Steps()) {
        if (step.EpThreshold > scoreBefore && step.EpThreshold <= scoreAfter) {
          foreach (GamerReward.RewardItem item in new GamerReward(step.RewardId).GetRewardItemList()) {
            cutins.Add(new RewardParam(title, item.Quantity, Const.RewardType.Product, (Const.ProductType)item.Type, item.Id));
          }
        }
      }
      return cutins.ToArray();
    }
  }
}
