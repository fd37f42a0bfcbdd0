/*
 * Downloads one asset per queued request into the app's persistent data folder, rejecting names
 * that resolve outside it, accepting gzip, and checking the MD5 of the saved bytes against the
 * expected hash. Failures are written into the response's error field rather than thrown. Hash
 * mismatches, disposed streams and timeouts retry by calling ProcessRequest again on the same
 * request and response, with the request's retries counter as the budget.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using UnityEngine;

using ICSharpCode.SharpZipLib.GZip;

public class WarehouseQueue : AsyncQueue<WarehouseQueue, WarehouseQueue.Request, WarehouseQueue.Response>
{
	private string basePath = Application.persistentDataPath;

	protected override void ProcessRequest(Request request, Response response)
	{
		try
		{
			if (AppConfig.logWarehouseDownloads)
			{
				Log.Info("WarehouseQueue: Starting download of {0} from {1}", request.assetName, request.assetURL);
			}

			// assetName is appended as given, so a name like ../x would climb out of the folder;
			// the check below catches that before any network call.
			string path = basePath + "/" + request.assetName;
			if (!IsInsideBasePath(path))
			{
				if (AppConfig.logWarehouseDownloads)
				{
					Log.Error("WarehouseQueue: Asset name {0} resolves outside of the data folder", request.assetName);
				}

				response.error = string.Format("Invalid asset name {0} for {1}", request.assetName, request.assetURL);
				return;
			}

			HttpWebRequest webRequest = WebRequest.Create(request.assetURL) as HttpWebRequest;
			// Caching is disabled so each attempt, including retries, fetches fresh bytes from the
			// server.
			webRequest.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
			webRequest.Timeout = AppConfig.networkTimeout;
			webRequest.Headers["Accept-Encoding"] = "gzip";

			HttpWebResponse webResponse = webRequest.GetResponse() as HttpWebResponse;
			response.responseCode = webResponse.StatusCode;

			if (webResponse.StatusCode != HttpStatusCode.OK)
			{
				if (AppConfig.logWarehouseDownloads)
				{
					Log.Error("WarehouseQueue: Error {0} downloading {1} from {2}", webResponse.StatusCode, request.assetName, request.assetURL);
				}

                response.error = string.Format("{0}({1})", webResponse.StatusDescription, webResponse.StatusCode);
				return;
			}

			MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider();
			DateTime start = DateTime.Now;
			using (Stream responseStream = webResponse.GetResponseStream())
			{
				Stream transferStream = responseStream;

				// The hash is taken over the bytes after decompression, which are also the bytes
				// written to the file.
				if (webResponse.ContentEncoding.ToLower() == "gzip")
				{
					if (AppConfig.logWarehouseDownloads)
					{
						Log.Debug("Using GZIP");
					}
					transferStream = new GZipInputStream(responseStream);
				}

				int read;
				int bytesTransferred = 0;
				byte[] buffer = new byte[16 * 1024];
                using (FileStream targetStream = new FileStream(path, FileMode.Create))
				{
					while ((read = transferStream.Read(buffer, 0, buffer.Length)) != 0)
					{						
						hasher.TransformBlock(buffer, 0, read, buffer, 0);
						targetStream.Write(buffer, 0, read);
						bytesTransferred += read;
					}
				}

				var benchmark = DateTime.Now - start;
				if (AppConfig.logWarehouseDownloads)
				{
					Log.Debug("WarehouseQueue: Downloaded {0} bytes in {1} seconds ({2})", bytesTransferred, benchmark.TotalSeconds, request.assetName);
				}

				// no more data to be hashed compute rest of the hash
				hasher.TransformFinalBlock(buffer, 0, 0);
				string hash = HashUtility.ToHex(hasher.Hash);
				
				// after download check for same hash, if hash is different consider asset as tampered or corrupted
				if (string.Compare(hash, request.hash, StringComparison.InvariantCultureIgnoreCase) != 0 && 
					request.ignoreHash == false)
				{
					File.Delete(path);
					// Retries counts down before the test, so a starting value of 2 allows two
					// more attempts: 2→1 retries, 1→0 retries, 0→-1 gives up.
					if (--request.retries >= 0)
					{
						Log.Warning("WarehouseQueue: Hash is different for: {0}, expected: {1}, calculated: {2}, will try downloading again {3} more times.", 
							request.assetURL, request.hash, hash, request.retries + 1);
							
						//Restart the request
                        ProcessRequest(request, response);
					}
					else
					{
						response.equalHash = false;
						response.error = string.Format("Hash is different for: {0}, expected: {1}, calculated: {2}", request.assetURL, request.hash, hash);
					}
				}
				else
				{
					// Also reached when ignoreHash is true, so a mismatching file is kept and
					// still reported with equalHash true.
					response.equalHash = true;
					response.assetBundlePath = path;
				}
			}
		}
		catch (ObjectDisposedException)
		{
			// Same countdown as the hash case; the recursive call rewrites fields on the shared
			// response.
			if (--request.retries >= 0)
			{
				Log.Warning("WarehouseQueue: ObjectDisposedException while downloading asset: {0}, will retry {1} more times.", 
					request.assetURL, request.retries + 1);
				ProcessRequest(request, response);
			}
			else
			{
				response.error = string.Format("Error downloading {0}, error: stream closed during transfer", request.assetURL);
			}
		}
		catch (Exception e)
		{
			if (e is WebException)
			{
				WebException webEx = e as WebException;
				// Only timeouts retry. Other web statuses, or a timeout with no retries left, set
				// the error and fall through to the popup check.
				if (webEx.Status == WebExceptionStatus.Timeout)
				{
					if (--request.retries >= 0)
					{
						Log.Warning("WarehouseQueue: Connection timeout while downloading asset: {0}, will retry {1} more times.", 
							request.assetURL, request.retries + 1);
						ProcessRequest(request, response);
						return;
					}
				}
				
				response.error = string.Format("Error downloading {0}, error: {1}", request.assetURL, webEx.Status.ToString());
			}
			else
			{
				response.error = string.Format("Exception downloading {0}, error: {1}", request.assetURL, e.ToString());
			}
		    IOErrorUtility.ShowPopupIfIOError(e);
		}
	}

	private bool IsInsideBasePath(string path)
	{
		// The root gets exactly one trailing separator so a sibling folder sharing the prefix
		// fails: with root /data/app/, /data/app2/x is rejected while /data/app/x passes.
		string root = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string full = Path.GetFullPath(path);
		return full.StartsWith(root, StringComparison.Ordinal);
	}

	public class Request : BaseRequest
	{
		public string assetURL;
		public string assetName;
		public string hash;
		public bool ignoreHash = false;
		/// <summary>
		/// Read once when the request is built; each retry lowers it in place.
		/// </summary>
		public int retries = AppConfig.networkRetries;
	}

	public class Response : BaseResponse
	{
		public string error;
		public string assetBundlePath;
		public bool equalHash;
		public HttpStatusCode responseCode;
	}
}
