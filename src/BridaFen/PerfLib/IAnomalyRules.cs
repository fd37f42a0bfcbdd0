/*
 * Decides from a RunningStat whether it shows an anomaly.
 */
namespace BridaFen.PerfLib
{
	public interface IAnomalyRules
	{
		bool HasAnomaly(RunningStat stats);
	}
}
