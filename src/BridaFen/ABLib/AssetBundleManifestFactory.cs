/*
 * Builds an asset bundle manifest from either a download or a local file, optionally gunzipping
 * the bytes before binary deserialization. The download path forms the URL as base/platform/file
 * and retries failed attempts up to maxTries. Every outcome of the download path, including parse
 * failures, goes to the callback rather than being thrown.
 */
using System;
using System.IO;
using BridaFen.DownloadModule;
using ICSharpCode.SharpZipLib.GZip;

namespace BridaFen.ABLib
{
	public static class AssetBundleManifestFactory
	{
		public static void Create(IDownloadService downloadService, string baseURL, string platform, string fileName, Checksum checksum, int maxTries, bool compressed, Action<Exception, IAssetBundleManifest> callback)
		{
			var url = string.Format("{0}/{1}/{2}",
			                        baseURL,
			                        platform,
			                        fileName);
			var request = downloadService.CreateRequest(url, checksum);
			var tries = 0;

			// Returning true asks for another attempt. With maxTries 3, the errors on attempts one
			// and two retry, and the third error is final.
			request.CompleteAction = (e, payload) => e != null && ++tries < maxTries;
			request.Completed += (e, payload) =>
			{
				try
				{
					if (e != null)
					{
						if (callback != null)
							callback(e, null);
						return;
					}

					var raw = payload as IRawPayload;
					if (raw == null)
						throw new Exception("Unsupported payload!");

					IAssetBundleManifest definition;
					using (var stream = new MemoryStream(raw.Raw))
						definition = Create(stream, compressed);

					if (callback != null)
						callback(null, definition);
				}
				catch (Exception ex)
				{
					if (callback != null)
						callback(ex, null);
				}
			};
			downloadService.StartRequest(request);
		}

		public static IAssetBundleManifest Create(string filePath, bool compressed)
		{
			using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
				return Create(stream, compressed);
		}

		private static IAssetBundleManifest Create(Stream stream, bool compressed)
		{
			if (compressed)
			{
				using (var gz = new GZipInputStream(stream))
				using (var reader = new BinaryReader(gz))
					return AssetBundleManifest.Deserialize(reader);
			}
			else
			{
				using (var reader = new BinaryReader(stream))
					return AssetBundleManifest.Deserialize(reader);
			}
		}
	}
}
