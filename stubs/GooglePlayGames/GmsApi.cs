// Stand-in for the Java-binding types of Google Play services that the in-tree binding fragments
// (Com/Google/Android/Gms/...: Result, Stats, PlayerStats) name: Status, PendingResult, GoogleApiClient and
// Stats_LoadPlayerStatsResultObject. Types only: nothing on this machine talks to Play services.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public class GoogleApiClient
	{
	}

	/// <summary>A result that arrives later.</summary>
	public abstract class PendingResult<R>
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
