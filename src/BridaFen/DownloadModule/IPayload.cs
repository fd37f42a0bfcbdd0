namespace BridaFen.DownloadModule
{
	/// <summary>
	/// What a finished download hands over; cast it to the payload interface of the expected kind.
	/// </summary>
	public interface IPayload
	{
	}
}
