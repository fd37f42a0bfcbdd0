/*
 * Registers tickables and holds a settable time scale.
 */
namespace BridaFen.TimeModule
{
	public interface ITimeMachine
	{
		float TimeScale { get; set; }
		void Register(ITickable tickable);
	}
}
