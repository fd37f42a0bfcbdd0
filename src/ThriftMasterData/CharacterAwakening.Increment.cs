namespace ThriftMasterData
{
  /// <summary>
  /// The awakening's increment for one stat, as a fraction (0.15 is 15%).
  /// </summary>
  public partial class CharacterAwakening
  {
    public float GetIncreament(Const.Stats stat)
    {
      switch (stat)
      {
        case Const.Stats.Hp:
          return (float)HpIncrement;
        case Const.Stats.Attack:
          return (float)AttackIncrement;
        case Const.Stats.Defense:
          return (float)DefenseIncrement;
        case Const.Stats.Wisdom:
          return (float)WisdomIncrement;
        default:
          return 0f;
      }
    }
  }
}
