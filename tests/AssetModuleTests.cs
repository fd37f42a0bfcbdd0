/*
 * Exercises the asset loading stack against a local HTTP server. It covers the download service
 * with its CRC checks, retries, cache and cancellation, an embedded file cache, the MRU resource
 * cache, an embedded asset repository, the asset bundle service with a dependency, the
 * EZBundleManager and the asset entry index. FileServer supplies files and counts requests, so
 * tests can tell network fetches from cache hits. Fetch drives one request to completion through
 * the engine. Crc and Gzip build the checksums and the compressed index and manifest files that
 * the services read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BridaFen.ABLib;
using BridaFen.ABLib.Internal;
using BridaFen.CacheModule;
using BridaFen.DownloadModule;
using BridaFen.DownloadModule.WWW;
using BridaFen.DownloadModule.WWW.Internal;
using BridaFen.TimeModule;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;
using Xunit;

public class AssetModuleTests
{
	/// <summary>Serves fixed files on a free 127.0.0.1 port and counts the requests per path.</summary>
	sealed class FileServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
		/// <summary>
		/// Counts every request by absolute path, including requests answered with 404. The serving
		/// thread writes it and tests read it, so both sides lock it.
		/// </summary>
		public readonly Dictionary<string, int> Hits = new Dictionary<string, int>();
		public readonly string Url;

		public FileServer()
		{
			// Binding to port 0 lets the OS pick a free port, which is read back and released so
			// HttpListener can take it.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			// Requests run on a background thread, so it never keeps the test process alive. The
			// thread ends when Dispose closes the listener and GetContext throws.
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); } catch { return; }
				var path = context.Request.Url.AbsolutePath;
				// The hit is counted before the file lookup, so each attempt of a retried download
				// adds one hit, even when it fails.
				lock (Hits) Hits[path] = Hits.TryGetValue(path, out var n) ? n + 1 : 1;
				byte[] body;
				lock (Files) Files.TryGetValue(path, out body);
				// A path with no registered file gets an empty 404, which the download service
				// treats as a failed download.
				context.Response.StatusCode = body != null ? 200 : 404;
				if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		/// <summary>
		/// Returns 0 for a path that was never requested.
		/// </summary>
		public int HitsOf(string path) { lock (Hits) return Hits.TryGetValue(path, out var n) ? n : 0; }

		public void Dispose() { listener.Close(); }
	}

	/// <summary>
	/// Computes the CRC-32 the checksums under test expect, using SharpZipLib's Crc32 over the
	/// whole array.
	/// </summary>
	static uint Crc(byte[] data)
	{
		var crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
		crc.Update(data);
		return (uint)crc.Value;
	}

	static (Exception error, IPayload payload) Fetch(IDownloadService service, string url, Checksum checksum, int maxTries = 1)
	{
		var request = service.CreateRequest(url, checksum);
		var tries = 0;
		// Returning true asks for another try, and tries counts failures only. With maxTries 3,
		// the first failure gives 1<3 and the second gives 2<3, so both retry. The third gives
		// 3<3, which is false, so there are three attempts in all. With the default of 1, a
		// failure is never retried.
		request.CompleteAction = (e, p) => e != null && ++tries < maxTries;
		(Exception, IPayload)? result = null;
		request.Completed += (e, p) => result = (e, p);
		service.StartRequest(request);
		// Steps the engine until Completed has fired, bounded by 3000. The assert below turns a
		// timeout into a clear failure instead of an exception from result.Value.
		Engine.Run(3000, () => result != null, 1);
		Assert.True(result.HasValue, "download did not finish");
		return result.Value;
	}

	[Fact]
	public void DownloadServiceFetchesAFileThenServesTheVersionItsCrcCheckedFromTheCache()
	{
		Program.Start("EmptyTestScene");
		using var server = new FileServer();
		var data = Encoding.UTF8.GetBytes("bundle bytes");
		server.Files["/Android/chara"] = data;
		var service = DownloadService.Factory.Create(new GameObject("downloads"), 2);
		var fromCache = new List<bool>();
		// The flag records whether each request was answered from the cache.
		service.RequestStarted += (r, cached) => fromCache.Add(cached);
		var url = server.Url + "/Android/chara";

		var first = Fetch(service, url, new Checksum(Crc(data)));
		var second = Fetch(service, url, new Checksum(Crc(data)));

		Assert.Null(first.error);
		Assert.Equal(data, ((IRawPayload)first.payload).Raw);
		Assert.Equal(data, ((IRawPayload)second.payload).Raw);
		// The first fetch goes to the server. The second, with the same checksum, is served from
		// the cache, so the server sees the path only once.
		Assert.Equal(new[] { false, true }, fromCache);
		Assert.Equal(1, server.HitsOf("/Android/chara"));
	}

	[Fact]
	public void ACrcMismatchFailsEveryTryAndKeepsNothing()
	{
		Program.Start("EmptyTestScene");
		using var server = new FileServer();
		var data = Encoding.UTF8.GetBytes("tampered bytes");
		server.Files["/Android/ui"] = data;
		var service = DownloadService.Factory.Create(new GameObject("downloads"), 2);
		var url = server.Url + "/Android/ui";
		// This is one more than the real CRC, so every download of these bytes fails verification.
		var wrong = new Checksum(Crc(data) + 1);

		var result = Fetch(service, url, wrong, maxTries: 3);

		Assert.Contains("CRC Mismatch", result.error.Message);
		Assert.Null(result.payload);
		// Each of the three tries Fetch allows makes one request.
		Assert.Equal(3, server.HitsOf("/Android/ui"));
		// A download that failed its check leaves no cached copy under that version.
		Assert.False(new UnityFileCache().IsVersionCached(url, wrong));
	}

	[Fact]
	public void EmbeddedFileCacheServesOnlyTheVersionItsIndexLists()
	{
		Program.Start("EmptyTestScene");
		// Each run gets a fresh directory, so files from earlier runs cannot answer.
		var dir = Path.Combine(Application.temporaryCachePath, "embedded-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "shared"), "embedded shared");
		var index = new BinaryFileCacheIndex();
		// The index lists shared only at version 7, so other checksums must not be served from it.
		index.Add("shared", new Checksum(7u));
		using (var writer = new BinaryWriter(File.Create(Path.Combine(dir, "index.bin"))))
			index.Serialize(writer);
		var go = new GameObject("downloads");
		EmbeddedFileCache cache = null;
		// The cache is built asynchronously and handed to the callback, and the engine runs until
		// it arrives.
		EmbeddedFileCache.Factory.Create(go.AddComponent<UnityTimeMachineDecorator>(), Path.Combine(dir, "index.bin"), false, (e, c) => { Assert.Null(e); cache = c; });
		Engine.Run(2000, () => cache != null, 1);
		Assert.NotNull(cache);
		var service = DownloadService.Factory.Create(go, cache, 2);
		// Nothing listens on port 9: only the embedded copy can answer.
		var url = "http://127.0.0.1:9/Android/shared.unity3d";

		// The URL's last segment is shared.unity3d while the index lists shared, and getting the
		// embedded text back shows the cache matches the two.
		var listed = Fetch(service, url, new Checksum(7u));
		// Version 8 is not in the index and nothing answers on port 9, so this fetch must fail.
		var other = Fetch(service, url, new Checksum(8u));

		Assert.Null(listed.error);
		Assert.Equal("embedded shared", ((ITextPayload)listed.payload).Text);
		Assert.NotNull(other.error);
	}

	[Fact]
	public void MRUCacheReturnsTheLeastRecentlyUsedEntryOnceItExpires()
	{
		var returned = new List<string>();
		// As the trace below shows, entries left unregistered expire after about 1.0 of ticked
		// time, while entries still registered never do.
		var cache = new MRUCache<string, object>(0, 1.0f);
		cache.Initialize((name, resource) => returned.Add(name));
		object a = new object(), b = new object(), held = new object();
		cache.AddResource("a", a);
		cache.AddResource("b", b);
		// held is never unregistered, so it stays in use and is never returned.
		cache.AddResource("held", held);
		cache.UnregisterResource(a);
		cache.UnregisterResource(b);

		cache.Tick(0.6f);
		// Registering and unregistering a restarts its idle time. After the next tick, b has idled
		// 0.6 + 0.6 = 1.2 and is returned, while a has idled only 0.6.
		cache.RegisterResource(a);
		cache.UnregisterResource(a);
		cache.Tick(0.6f);

		Assert.Equal(new[] { "b" }, returned);
		Assert.True(cache.GetResource("a", out _));
		Assert.False(cache.GetResource("b", out _));

		// Ten more units of idle time expire a as well.
		cache.Tick(5f);
		cache.Tick(5f);
		Assert.Equal(new[] { "b", "a" }, returned);
		Assert.True(cache.GetResource("held", out _));
		// An entry that is still in use cannot be removed.
		Assert.False(cache.TryRemoveResource(held));
	}

	[Fact]
	public void EmbeddedAssetRepositoryLoadsFromTheBuildAndKeepsTheAssetWhileInUse()
	{
		Program.Start("EmptyTestScene");
		var timeMachine = new GameObject("embedded").AddComponent<UnityTimeMachineDecorator>();
		var repository = new EmbeddedAssetRepository(timeMachine);
		var loaded = new List<UnityEngine.Object>();

		// Get is a coroutine that hands the loaded asset to its callback.
		timeMachine.StartCoroutine(repository.Get("Characters/100073/face_ab", true, asset =>
		{
			loaded.Add(asset);
			// Asked again while the first caller still holds it: served from the cache.
			timeMachine.StartCoroutine(repository.Get("Characters/100073/face_ab", false, loaded.Add));
		}));
		// The bound of 20 makes a lost callback fail the count assert instead of hanging.
		Engine.Run(20, () => loaded.Count == 2);

		Assert.Equal(2, loaded.Count);
		Assert.Equal("Characters/100073/face_ab", loaded[0].name);
		// Both callers get the same object, so the asset was not loaded a second time.
		Assert.Same(loaded[0], loaded[1]);
	}

	/// <summary>
	/// Builds a gzip-compressed file from whatever the callback writes; the bundle service reads
	/// its index and manifest in this form.
	/// </summary>
	static byte[] Gzip(Action<BinaryWriter> write)
	{
		var raw = new MemoryStream();
		// leaveOpen keeps raw usable after the writer is disposed, and disposing the writer
		// flushes what it wrote into raw.
		using (var writer = new BinaryWriter(raw, Encoding.UTF8, true))
			write(writer);
		var zipped = new MemoryStream();
		// Disposing the gzip stream writes its trailer, and ToArray still works on the closed
		// MemoryStream.
		using (var gz = new GZipOutputStream(zipped))
			gz.Write(raw.ToArray(), 0, (int)raw.Length);
		return zipped.ToArray();
	}

	[Fact]
	public void AssetBundleServiceInstantiatesAnAssetAfterItsBundleAndDependencyDownload()
	{
		Program.Start("EmptyTestScene");
		using var server = new FileServer();
		byte[] chara = Encoding.UTF8.GetBytes("chara"), shared = Encoding.UTF8.GetBytes("shared"), broken = Encoding.UTF8.GetBytes("broken");
		var entries = new AssetEntryRepository();
		entries.Add(new AssetEntry("Assets/AssetBundles/Characters/1/full_ab.prefab", "chara", "chara", typeof(GameObject).FullName));
		entries.Add(new AssetEntry("Assets/AssetBundles/Shared/bg_ab.prefab", "broken", "broken", typeof(GameObject).FullName));
		// The index maps each asset path to its bundle, and there is no entry for the Nowhere
		// path.
		server.Files["/" + AssetBundleLoadConfiguration.IndexFileName] = Gzip(entries.Serialize);
		server.Files["/Android/" + AssetBundleLoadConfiguration.ManifestFileName] = Gzip(w =>
		{
			// The manifest starts with its entry count, 3, followed by the entries.
			w.Write(3);
			new AssetBundleManifestEntry("chara", 5, Crc(chara), new[] { "shared" }).Serialize(w);
			new AssetBundleManifestEntry("shared", 6, Crc(shared)).Serialize(w);
			// Crc(broken) ^ 1 flips the lowest bit, so the listed checksum never matches the
			// served bytes.
			new AssetBundleManifestEntry("broken", 6, Crc(broken) ^ 1).Serialize(w);
		});
		server.Files["/Android/chara"] = chara;
		server.Files["/Android/shared"] = shared;
		server.Files["/Android/broken"] = broken;
		var go = new GameObject("bundles");
		var cache = new MRUCache<string, IAssetBundleResource>(0, 30f);
		IAssetBundleService service = null;
		Exception failure = null;
		// The factory reads the index and manifest from server.Url before handing back the
		// service, and the engine runs until the callback reports either outcome.
		AssetBundleServiceFactory.Create(go.AddComponent<UnityTimeMachineDecorator>(), DownloadService.Factory.Create(go, 4), server.Url, 0u, 0u, cache, 2, (e, s) => { failure = e; service = s; });
		Engine.Run(3000, () => service != null || failure != null, 1);
		Assert.Null(failure);

		var results = new Dictionary<string, (Exception, GameObject)>();
		// These are one asset that loads with a dependency, one whose bundle fails its CRC, and
		// one the index does not list.
		foreach (var path in new[] { "Assets/AssetBundles/Characters/1/full_ab.prefab", "Assets/AssetBundles/Shared/bg_ab.prefab", "Assets/AssetBundles/Nowhere/none.prefab" })
			service.InstantiateAsset<GameObject>(path, false, AssetBundlePriorityType.Medium, null, (e, o) => results[path] = (e, o));
		Engine.Run(3000, () => results.Count == 3, 1);

		var (error, instance) = results["Assets/AssetBundles/Characters/1/full_ab.prefab"];
		Assert.Null(error);
		// The clone is named after the prefab file in the asset path.
		Assert.Equal("full_ab(Clone)", instance.name);
		// shared is fetched once, as chara's dependency.
		Assert.Equal(1, server.HitsOf("/Android/shared"));
		Assert.StartsWith("Unable to download broken", results["Assets/AssetBundles/Shared/bg_ab.prefab"].Item1.Message);
		// The service asks for the failing bundle five times before giving up.
		Assert.Equal(5, server.HitsOf("/Android/broken"));
		Assert.StartsWith("Unable to find asset", results["Assets/AssetBundles/Nowhere/none.prefab"].Item1.Message);
		Assert.Null(results["Assets/AssetBundles/Nowhere/none.prefab"].Item2);
	}

	static ICache<T> CountCache<T>(int maxItems)
	{
		// The game's own count-limited cache is internal to its assembly.
		var type = typeof(BridaFen.EZBundles.EZBundleManager).Assembly.GetType("BridaFen.EZBundles.MRUCacheCountExpiration`1").MakeGenericType(typeof(T));
		// maxItems is passed to the type's constructor.
		return (ICache<T>)Activator.CreateInstance(type, maxItems);
	}

	/// <summary>
	/// Runs inner to its end on host and then calls done, so a test can wait on a flag.
	/// </summary>
	static System.Collections.IEnumerator Then(System.Collections.IEnumerator inner, MonoBehaviour host, Action done)
	{
		yield return host.StartCoroutine(inner);
		done();
	}

	[Fact]
	public void EZBundleManagerLoadsAManifestAssetFromItsCrcCheckedBundle()
	{
		Program.Start("EmptyTestScene");
		using var server = new FileServer();
		var bundle = Encoding.UTF8.GetBytes("ui bundle");
		// Size 9 is the byte length of "ui bundle". The files sit under /1/, matching the version
		// passed to UpdateVersion.
		server.Files["/1/Android/manifest.json"] = Encoding.UTF8.GetBytes("{\"Version\":1,\"Bundles\":[{\"Id\":1,\"Name\":\"ui\",\"Checksum\":" + Crc(bundle) + ",\"Size\":9}],\"Assets\":[{\"Id\":1,\"Name\":\"icon\",\"Path\":\"UI/Icon\",\"BundleId\":1}]}");
		server.Files["/1/Android/ui.bytes"] = bundle;
		var manager = BridaFen.EZBundles.EZBundleManager.Instance;
		manager.Initialize(server.Url, new JsonFxSerializer(), CountCache<UnityEngine.Object>(10), CountCache<AssetBundle>(10));
		bool ready = false;
		manager.StartCoroutine(Then(manager.UpdateVersion(1), manager, () => ready = true));
		Engine.Run(3000, () => ready, 1);

		GameObject icon = null;
		string missing = null;
		// The padded, slash-prefixed path still finds UI/Icon, so the manager normalises paths
		// before the lookup.
		manager.Load<GameObject>(" /UI/Icon ", o => icon = o);
		manager.Load<GameObject>("UI/Missing", o => { }, e => missing = e);
		Engine.Run(3000, () => icon != null, 1);

		Assert.Equal("icon(Clone)", icon.name);
		// The bundle is downloaded only once.
		Assert.Equal(1, server.HitsOf("/1/Android/ui.bytes"));
		// The error shows the normalised, lower-cased path.
		Assert.Equal("Asset path ui/missing not in manifest", missing);
	}

	[Fact]
	public void AnIndexWithAPathAddedTwiceReadsBackWithTheLaterEntry()
	{
		var entries = new AssetEntryRepository();
		entries.Add(new AssetEntry("Assets/AssetBundles/UI/icon_ab.prefab", "ui_old", "ui_old", "UnityEngine.GameObject"));
		entries.Add(new AssetEntry("Assets/AssetBundles/UI/icon_ab.prefab", "ui", "ui", "UnityEngine.GameObject"));
		var stream = new MemoryStream();
		// The writer is never disposed, so the stream stays open for reading back.
		entries.Serialize(new BinaryWriter(stream));
		stream.Position = 0;

		var read = AssetEntryRepository.Deserialize(new BinaryReader(stream));

		// Of two entries for one path, the later one is the one read back after the round trip.
		Assert.Equal("ui", read.Get("Assets/AssetBundles/UI/icon_ab.prefab").actualBundleName);
	}

	[Fact]
	public void CancellingAQueuedDownloadTellsItsListeners()
	{
		Program.Start("EmptyTestScene");
		var service = DownloadService.Factory.Create(new GameObject("downloads"), 2);
		// Nothing listens on port 1, and the cancel comes before the engine runs, so the request
		// is still queued.
		var request = service.CreateRequest("http://127.0.0.1:1/Android/chara", new Checksum());
		bool cancelled = false;
		request.Cancelled += () => cancelled = true;
		service.StartRequest(request, null);

		// Cancelled must fire synchronously, because the asserts follow without running the
		// engine.
		service.CancelRequest(request);

		Assert.True(cancelled);
		Assert.True(request.IsCancelled);
	}
}
