namespace ThriftMasterData
{
  public partial class NotificationPopup
  {
    /// <summary>
    /// Ids of the master data popups that ask whether to turn a reminder on.
    /// </summary>
    public enum PopUpID
    {
      ENERGY_FULL = 1,
      DAILY_PACT = 2,
      RESEARCH_COMPLETE = 3,
      MORALE_FULL = 4,
      VIGOR_FULL = 5
    }
  }
}
