/*
 * Creates requests from a URL, checksum and salience (default 0), starts them with optional
 * dependency requests, cancels them, and raises RequestStarted with a bool.
 */
using System;
using System.Collections.Generic;

namespace BridaFen.DownloadModule
{
	public interface IDownloadService : IDisposable
	{
		#region Events
		event Action<IDownloadRequest, bool> RequestStarted;
		#endregion

		#region Methods
		IDownloadRequest CreateRequest(string url, Checksum checksum, uint salience = 0U);
		void StartRequest(IDownloadRequest request, IEnumerable<IDownloadRequest> dependencies = null);
		void CancelRequest(IDownloadRequest request);
		#endregion
	}
}
