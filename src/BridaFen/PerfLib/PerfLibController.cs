using System;
using UnityEngine;

namespace BridaFen.PerfLib
{
	/// <summary>
	/// Samples frame time and managed heap size every frame into their anomaly detectors.
	/// </summary>
	public class PerfLibController : MonoBehaviour
	{
		public AnomalyDetector FrameTimeDetector { get; private set; }
		public AnomalyDetector HeapDetector { get; private set; }
		public float HeapSize { get; private set; }

		private void Awake()
		{
			FrameTimeDetector = new AnomalyDetector(new DeviationRules(3.0));
			HeapDetector = new AnomalyDetector(new DeviationRules(3.0));
		}

		private void Update()
		{
			HeapSize = GC.GetTotalMemory(false);
			FrameTimeDetector.AddSample(Time.deltaTime);
			HeapDetector.AddSample(HeapSize);
		}

		/// <summary>
		/// A sample further than the given number of standard deviations from the mean is an
		/// anomaly, once enough samples are in.
		/// </summary>
		private class DeviationRules : IAnomalyRules
		{
			private const int MinSamples = 30;
			private readonly double deviations;

			public DeviationRules(double deviations)
			{
				this.deviations = deviations;
			}

			public bool HasAnomaly(RunningStat stats)
			{
				return stats.Count >= MinSamples
					&& Math.Abs(stats.LastValue - stats.Mean) > deviations * stats.StandardDeviation;
			}
		}
	}
}
