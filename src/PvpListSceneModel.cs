/*
 * Holds the event for the PvP tier list and exposes the gamer's tier and stars, the tier count and
 * per-tier data, read from the shared master data and gamer models.
 */
using BridaFen.Common;
using ThriftMasterData;

public class PvpListSceneModel
{
	public PvpListSceneModel(EventStatus.Event evt)
	{
		CurrentEvent = evt;
	}

	public EventStatus.Event CurrentEvent { get; private set; }

	public int GamerPvpTier { get; private set; }

	public int GamerPvpStarCount { get; private set; }

	public int TotalPvpTiers
	{
		get
		{
			return SuperNovaModelManager.Instance.Get<MasterData>().PvpTierCount;
		}
	}

	/// <summary>
	/// GamerPvpTier and GamerPvpStarCount stay 0 until this is called; both are derived from the
	/// gamer's current league.
	/// </summary>
	public void RefreshPvpInfoFromGamer()
	{
		GamerPvp pvp = SuperNovaModelManager.Instance.Get<Gamer>().Pvp;
		GamerPvpTier = PvpLeague.CalcTier(pvp.CurrentLeague);
		GamerPvpStarCount = PvpLeague.CalcStarCount(pvp.CurrentLeague);
	}

	public EventPvpBoost GetRaceBoosts(int tier)
	{
		// Without an event there are no race boosts, and null is returned.
		return (CurrentEvent == null) ? null : EventPvpBoost.GetBoost(CurrentEvent.Id, tier);
	}

	public PvpTier GetTier(int tierId)
	{
		return SuperNovaModelManager.Instance.Get<MasterData>().PvpTier[tierId];
	}
}
