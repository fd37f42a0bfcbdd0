/*
 * Tickable timer with a duration, remaining and total time and an auto-reset switch; it raises
 * Ticked, Elapsed and EnabledChanged, and Reset takes an enabled flag that defaults to true.
 */
using System;

namespace BridaFen.TimeModule
{
	public interface ITimer : ITickable
	{
		#region Events
		event Action<float> Ticked;
		event Action Elapsed;
		event Action EnabledChanged;
		#endregion
		
		#region Properties
		float duration { get; set; }
		float remaining { get; }
		bool autoReset { get; set; }
		float totalTime { get; }
		#endregion
		
		#region Methods
		void Reset(bool enabled = true);
		#endregion
	}
}
