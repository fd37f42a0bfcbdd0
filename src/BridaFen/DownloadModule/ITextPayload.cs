/*
 * Download payload that carries text.
 */
namespace BridaFen.DownloadModule
{
	public interface ITextPayload : IPayload
	{
		string Text { get; }
	}
}
