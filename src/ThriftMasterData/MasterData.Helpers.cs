using System;
using System.Collections.Generic;

namespace ThriftMasterData
{
  public partial class MasterData
  {
    /// <summary>
    /// An enemy a stage lets the player capture, with the master data of its leader character.
    /// Ordered by boss flag, then rarity, then evolution steps, then character id.
    /// </summary>
    public class CapturableEnemy : IComparable<CapturableEnemy>
    {
      public readonly bool bossFlg;
      public readonly long spawnId;
      public readonly Character characterStats;

      public CapturableEnemy(int leaderCharacterId, bool bossFlg, long spawnId)
      {
        this.bossFlg = bossFlg;
        this.spawnId = spawnId;
        this.characterStats = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>().Character[leaderCharacterId];
      }

      public int CompareTo(CapturableEnemy other)
      {
        int c = bossFlg.CompareTo(other.bossFlg);
        if (c == 0) c = characterStats.Rarity.CompareTo(other.characterStats.Rarity);
        if (c == 0) c = characterStats.EvolutionSteps.CompareTo(other.characterStats.EvolutionSteps);
        return c != 0 ? c : characterStats.Id.CompareTo(other.characterStats.Id);
      }
    }

    /// <summary>
    /// Stage abilities of one category, sorted by ascending ApCost like GetSortedStageAbilityList.
    /// </summary>
    public class StageAbilityCategory
    {
      public string Name;
      public List<StageAbility> Abilities = new List<StageAbility>();
    }

    /// <summary>
    /// The stage abilities grouped by their CategoryId, in ascending category order; a category
    /// takes the CategoryName of its first ability.
    /// </summary>
    public SortedDictionary<int, StageAbilityCategory> GetStageAbilityCategories() {
      var categories = new SortedDictionary<int, StageAbilityCategory>();
      foreach (StageAbility ability in GetSortedStageAbilityList()) {
        StageAbilityCategory category;
        if (!categories.TryGetValue(ability.CategoryId, out category)) {
          category = new StageAbilityCategory { Name = ability.CategoryName };
          categories.Add(ability.CategoryId, category);
        }
        category.Abilities.Add(ability);
      }
      return categories;
    }
  }
}
