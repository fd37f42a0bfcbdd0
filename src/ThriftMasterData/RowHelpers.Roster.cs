using System;

// Roster lookups on master data rows (more of RowHelpers.cs).
namespace ThriftMasterData
{
  public partial class Character
  {
    /// <summary>The stat named by SkillStat ("Attack", "Wisdom", ...); Attack when it names none.</summary>
    public Const.Stats PreferredSkillStat
    {
      get
      {
        Const.Stats stat;
        return Enum.TryParse(SkillStat, out stat) ? stat : Const.Stats.Attack;
      }
    }
  }
}
