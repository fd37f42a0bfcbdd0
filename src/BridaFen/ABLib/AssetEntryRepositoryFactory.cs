/*
 * Downloads an asset entry index from baseURL/fileName through the download service and
 * deserializes it, through GZip when compressed is set. One callback receives either the
 * repository or the error.
 */
using System;
using System.IO;
using BridaFen.ABLib.Internal;
using BridaFen.DownloadModule;
using ICSharpCode.SharpZipLib.GZip;

namespace BridaFen.ABLib
{
	public static class AssetEntryRepositoryFactory
	{
		/// <summary>
		/// URL is base/file. Failed downloads are retried until maxTries attempts have been made.
		/// </summary>
		public static void Create(IDownloadService downloadService, string baseURL, string fileName, Checksum checksum, int maxTries, bool compressed, Action<Exception, IAssetEntryRepository> callback)
		{
			var request = downloadService.CreateRequest(string.Format("{0}/{1}", baseURL, fileName), checksum);
			var tries = 0;

			// Returning true asks the request to try again. With maxTries 3, the first two
			// failures give ++tries values of 1 and 2 and are retried; the third gives 3, which is
			// not below 3, so the request ends. Successes always finish.
			request.CompleteAction = (e, payload) => e != null && ++tries < maxTries;
			request.Completed += (e, payload) =>
			{
				IAssetEntryRepository repository = null;
				try
				{
					if (e == null)
					{
						var raw = payload as IRawPayload;
						if (raw == null)
							throw new Exception("Unsupported payload!");
						using (var stream = new MemoryStream(raw.Raw))
							repository = Create(stream, compressed);
					}
				}
				catch (Exception ex)
				{
					// Payload and parse failures go through the same error slot as download
					// failures, with a null repository.
					e = ex;
				}
				if (callback != null)
					callback(e, repository);
			};
			downloadService.StartRequest(request);
		}

		static IAssetEntryRepository Create(Stream stream, bool compressed)
		{
			if (compressed)
			{
				using (var gz = new GZipInputStream(stream))
				using (var reader = new BinaryReader(gz))
					return AssetEntryRepository.Deserialize(reader);
			}
			using (var reader = new BinaryReader(stream))
				return AssetEntryRepository.Deserialize(reader);
		}
	}
}
