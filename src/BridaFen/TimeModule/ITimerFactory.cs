/*
 * Creates new ITimer instances.
 */
namespace BridaFen.TimeModule
{
	public interface ITimerFactory
	{
		ITimer Create();
	}
}
