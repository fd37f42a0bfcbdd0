/*
 * Supplies the current time as a float.
 */
namespace BridaFen.TimeModule
{
	public interface ITimeProvider
	{
		float Time { get; }
	}
}
