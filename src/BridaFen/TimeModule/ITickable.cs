/*
 * An object advanced by Tick with a time step, with an enabled switch.
 */
namespace BridaFen.TimeModule
{
	public interface ITickable
	{
		bool enabled { get; set; }
		void Tick(float deltaTime);
	}
}
