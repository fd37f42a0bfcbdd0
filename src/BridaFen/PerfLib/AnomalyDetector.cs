using System;

namespace BridaFen.PerfLib
{
	/// <summary>
	/// Feeds samples into a running statistic and raises AnomalyDetected whenever its rules see an
	/// anomaly in it.
	/// </summary>
	public class AnomalyDetector
	{
		public event Action<AnomalyDetector> AnomalyDetected;

		public RunningStat Stats { get; private set; }
		private readonly IAnomalyRules rules;

		public AnomalyDetector(IAnomalyRules rules)
		{
			this.rules = rules;
			Stats = new RunningStat();
		}

		public void AddSample(double value)
		{
			Stats.Push(value);
			if (rules != null && rules.HasAnomaly(Stats) && AnomalyDetected != null)
			{
				AnomalyDetected(this);
			}
		}
	}
}
