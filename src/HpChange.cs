/*
 * Records an HP transition as absolute before and after values, built from a raid boss attack by
 * others or read from JSON.
 */
using Newtonsoft.Json;

public class HpChange {
  public HpChange() {}
  public HpChange(BattleEvent.BattleEventRaidBossAttackByOthers hpChange) {
    this.fromAbs = hpChange.OldHp;
    this.toAbs = hpChange.newHp;
  }

  [JsonProperty("fromAbs")]
  public int fromAbs { get; set; }

  [JsonProperty("toAbs")]
  public int toAbs { get; set; }
  
  /// <summary>
  /// Signed change, negative for damage; for example, 500 to 320 gives -180.
  /// </summary>
  public int DeltaValue {
    get { return toAbs - fromAbs; }
  }
}
