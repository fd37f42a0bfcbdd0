/*
 * A running operation that its caller can stop with Cancel.
 */
namespace BridaFen.ABLib
{
	public interface ICancelableOperation
	{
		void Cancel();
	}
}
