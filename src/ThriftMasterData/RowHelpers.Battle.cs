using System;

// Battle lookups on master data rows (more of RowHelpers.cs).
namespace ThriftMasterData
{
  public partial class Character
  {
    /// <summary>Whether this character fits a leader skill's race and affinity; 0 in either stands for any.</summary>
    public bool IsRaceAndAffinityMatch(int race, int affinity)
    {
      return (race == 0 || Race == race) && (affinity == 0 || Affinity == affinity);
    }
  }
}
