using System.Collections.Generic;

// Stage lookups on master data rows (more of RowHelpers.cs).
namespace ThriftMasterData
{
  public partial class StageBuff
  {
    /// <summary>The effects of a stage buff at the buff's value; none when the buff or an effect is not in the tables.</summary>
    public static List<BuffEffectWrapper> GetBuffEffects(int buffId, float value)
    {
      var effects = new List<BuffEffectWrapper>();
      StageBuff buff = Tables.Find(Tables.Data.StageBuff, buffId);
      if (buff == null || buff.EffectIds == null) {
        return effects;
      }
      foreach (int effectId in buff.EffectIds) {
        StageBuffEffect effect = Tables.Find(Tables.Data.StageBuffEffect, effectId);
        if (effect != null) {
          effects.Add(new BuffEffectWrapper(effect, value));
        }
      }
      return effects;
    }
  }
}
