// Stand-in for Unity's WWW, AssetBundle, Hash128 and Caching. WWW fetches http(s) URLs with
// HttpClient and file URLs from disk, in a background task, and reports isDone when finished.
// Asset bundles here hold no art: a bundle's assets are blank placeholders named as asked.
// LoadFromCacheOrDownload keeps each version in a folder under Application.persistentDataPath
// (Caching) and fails with "CRC Mismatch" when a non-zero crc does not match the fetched bytes.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] data;
		string failure;

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => Fetch(url));
		}

		WWW(string url, string cachedPath, uint crc)
		{
			this.url = url;
			task = Task.Run(() => FetchCached(url, cachedPath, crc));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0)
		{
			return new WWW(url, Caching.PathOf(url, version.ToString()), crc);
		}

		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc = 0)
		{
			return new WWW(url, Caching.PathOf(url, hash.ToString()), crc);
		}

		void FetchCached(string address, string cachedPath, uint crc)
		{
			if (File.Exists(cachedPath))
			{
				data = File.ReadAllBytes(cachedPath);
				return;
			}
			Fetch(address);
			if (data == null)
			{
				return;
			}
			if (crc != 0 && Caching.Crc32(data) != crc)
			{
				data = null;
				failure = "CRC Mismatch";
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(cachedPath));
			File.WriteAllBytes(cachedPath, data);
		}

		void Fetch(string address)
		{
			try
			{
				var uri = new Uri(address);
				if (uri.IsFile)
				{
					data = File.ReadAllBytes(uri.LocalPath);
					return;
				}
				if (uri.Scheme != "http" && uri.Scheme != "https")
				{
					failure = "Unsupported URL";
					return;
				}
				using (var response = client.GetAsync(uri).GetAwaiter().GetResult())
				{
					var body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
					{
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
						return;
					}
					data = body;
				}
			}
			catch (Exception e)
			{
				failure = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + address : e.Message;
			}
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		/// <summary>Null while loading or on success; the failure text otherwise.</summary>
		public string error
		{
			get { return isDone ? failure : null; }
		}

		public byte[] bytes
		{
			get { return isDone && data != null ? data : new byte[0]; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}

		public AssetBundle assetBundle
		{
			get { return isDone && failure == null ? new AssetBundle { name = Path.GetFileName(new Uri(url).AbsolutePath) } : null; }
		}

		public void Dispose()
		{
		}
	}

	public class AssetBundle : Object
	{
		public Object Load(string name)
		{
			return Load(name, typeof(GameObject));
		}

		public Object Load(string name, Type type)
		{
			return Placeholders.Asset(name, type);
		}

		/// <summary>
		/// Does nothing here. Unity's Unload frees the bundle's loaded data and, given true, also
		/// destroys the objects that were loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public struct Hash128
	{
		readonly uint u0, u1, u2, u3;

		public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
		{
			u0 = u32_0;
			u1 = u32_1;
			u2 = u32_2;
			u3 = u32_3;
		}

		/// <summary>Reads 32 hex digits, eight per 32-bit part (a shorter text fills with zeros).</summary>
		public static Hash128 Parse(string hashString)
		{
			var s = (hashString ?? "").PadRight(32, '0');
			Func<int, uint> part = i => Convert.ToUInt32(s.Substring(i * 8, 8), 16);
			return new Hash128(part(0), part(1), part(2), part(3));
		}

		public override string ToString()
		{
			return u0.ToString("x8") + u1.ToString("x8") + u2.ToString("x8") + u3.ToString("x8");
		}

		public override bool Equals(object obj)
		{
			return obj is Hash128 h && h.u0 == u0 && h.u1 == u1 && h.u2 == u2 && h.u3 == u3;
		}

		public override int GetHashCode()
		{
			return (int)(u0 ^ u1 ^ u2 ^ u3);
		}
	}

	public static class Caching
	{
		static string Root
		{
			get { return Path.Combine(Application.persistentDataPath, "UnityCache"); }
		}

		/// <summary>Deletes every version kept by LoadFromCacheOrDownload.</summary>
		public static bool CleanCache()
		{
			if (Directory.Exists(Root))
			{
				Directory.Delete(Root, true);
			}
			return true;
		}

		public static bool IsVersionCached(string url, int version)
		{
			return File.Exists(PathOf(url, version.ToString()));
		}

		public static bool IsVersionCached(string url, Hash128 hash)
		{
			return File.Exists(PathOf(url, hash.ToString()));
		}

		internal static string PathOf(string url, string version)
		{
			var key = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(url)));
			return Path.Combine(Root, key, version);
		}

		internal static uint Crc32(byte[] bytes)
		{
			uint crc = 0xFFFFFFFF;
			foreach (var b in bytes)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			return ~crc;
		}
	}
}
