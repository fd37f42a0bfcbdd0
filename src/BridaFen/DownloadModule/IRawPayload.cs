/*
 * Download payload that carries raw bytes.
 */
namespace BridaFen.DownloadModule
{
	public interface IRawPayload : IPayload
	{
		byte[] Raw { get; }
	}
}
