using System;

public partial class Gamer
{
  /// <summary>A new id for the PvP match the player now looks for (cleared again by clearPvPId).</summary>
  public void newPvPId()
  {
    PvpId = Guid.NewGuid().ToString("N");
  }
}
