using System;

namespace BridaFen.PerfLib
{
	/// <summary>
	/// Mean and variance of a stream of samples, kept without storing the samples (Welford).
	/// </summary>
	public class RunningStat
	{
		public int Count { get; private set; }
		public double Mean { get; private set; }
		public double LastValue { get; private set; }
		private double m2;

		public double Variance
		{
			get { return Count > 1 ? m2 / (Count - 1) : 0.0; }
		}

		public double StandardDeviation
		{
			get { return Math.Sqrt(Variance); }
		}

		public void Push(double value)
		{
			Count++;
			LastValue = value;
			double delta = value - Mean;
			Mean += delta / Count;
			m2 += delta * (value - Mean);
		}

		public void Clear()
		{
			Count = 0;
			Mean = 0;
			LastValue = 0;
			m2 = 0;
		}
	}
}
