/*
 * One download: its URL, checksum, settable salience and file cache, with events and state flags
 * for start, completion and cancellation, plus error, progress and a settable CompleteAction
 * returning bool.
 */
using System;

namespace BridaFen.DownloadModule
{
	public interface IDownloadRequest
	{
		#region Events
		event Action Started;
		event Action<Exception, IPayload> Completed;
		event Action Cancelled;
		#endregion

		#region Properties
		string URL { get; }
		Checksum Checksum { get; }
		uint Salience { get; set; }
		IFileCache Cache { get; }
		bool IsStarted { get; }
		bool IsCompleted { get; }
		bool IsCancelled { get; }
		Exception Error { get; }
		float Progress { get; }
		Func<Exception, IPayload, bool> CompleteAction { get; set; }
		#endregion
	}
}
