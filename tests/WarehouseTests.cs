/*
 * Tests the warehouse download flow against a local HTTP server that serves byte arrays registered
 * by path and counts every request, including the ones it answers with 404. Each test gets its own
 * data root and port, and it points the client's custom server at that port before the program
 * starts. Tests register the index and file bodies, drive the engine until a condition holds, then
 * check the device files and per-path request counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Tanuki.Warehouse;
using Thrift.Protocol;
using Thrift.Transport;
using UnityEngine;
using Xunit;

/// <summary>
/// The warehouse module: WarehouseAutoDownload reads the server's autodownload index and brings
/// each listed file onto the device through WarehouseManager and WarehouseQueue.
/// </summary>
public class WarehouseTests : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	readonly Dictionary<string, int> hits = new Dictionary<string, int>();

	public WarehouseTests()
	{
		// A fresh directory per test instance keeps device files from leaking between tests;
		// Dispose deletes it recursively.
		Application.DataRoot = Path.Combine(Path.GetTempPath(), "warehouse-tests-" + Guid.NewGuid().ToString("N"));
		// Binding port 0 makes the OS pick a free port, which is released so HttpListener can
		// claim it.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		// A background thread does not keep the test process alive if Dispose never runs.
		new Thread(Serve) { IsBackground = true }.Start();
		// The client's custom server setting names this test's warehouse server.
		LoginSceneController.UsingCustomURL = true;
		BBPrefs.SavedCustomServer = "localhost:" + port;
		Program.Start("HomeScene");
	}

	public void Dispose()
	{
		listener.Close();
		LoginSceneController.UsingCustomURL = false;
		Directory.Delete(Application.DataRoot, true);
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			// GetContext throws once Dispose closes the listener, which ends the loop.
			try { context = listener.GetContext(); } catch { return; }
			string path = context.Request.Url.AbsolutePath;
			byte[] body;
			lock (files)
			{
				// The same lock guards Put and Hits, so counts and bodies stay consistent across
				// threads.
				hits[path] = Hits(path) + 1;
				files.TryGetValue(path, out body);
			}
			context.Response.StatusCode = body != null ? 200 : 404;
			if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	int Hits(string path)
	{
		lock (files) return hits.TryGetValue(path, out var n) ? n : 0;
	}

	static string Md5(byte[] bytes)
	{
		return HashUtility.ToHex(MD5.HashData(bytes));
	}

	void Put(string name, byte[] bytes)
	{
		// The prefix makes keys match the request's AbsolutePath as seen in Serve.
		lock (files) files["/warehouse/" + name] = bytes;
	}

	[Fact]
	public void AutoDownloadBringsEachListedFileOntoTheDeviceAndEnds()
	{
		byte[] content = Encoding.UTF8.GetBytes("tier list sprites");
		string checksum = Md5(content);
		var list = new WarehouseDownloads(new List<WarehouseEntry> { new WarehouseEntry(checksum, (short)content.Length) });
		var buffer = new TMemoryBuffer();
		// The entry list is serialized with the binary protocol, and the buffer's bytes become the
		// served index.
		list.Write(new TBinaryProtocol(buffer));
		Put(WarehouseAutoDownload.kListFilename, buffer.GetBuffer());
		Put(checksum, content);

		var auto = Singleton<WarehouseAutoDownload>.Instance;
		// This relies on the destroyed singleton comparing equal to null, since the local is never
		// reassigned.
		Engine.Run(3000, () => auto == null, 1);

		Assert.True(auto == null, "the auto download did not end");
		Assert.Equal(content, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, checksum)));
		// A single request shows the file arrived on the first try without retries.
		Assert.Equal(1, Hits("/warehouse/" + checksum));
	}

	[Fact]
	public void AFileOnTheDeviceWithItsChecksumIsNotDownloadedAgain()
	{
		byte[] content = Encoding.UTF8.GetBytes("already here");
		string checksum = Md5(content);
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, checksum), content);

		var done = Singleton<WarehouseManager>.Instance.AutodownloadFile(new WarehouseEntry(checksum, (short)content.Length));

		// The call is done immediately, with no engine run, because the local copy already
		// matches.
		Assert.True(done.isDone && !done.isError);
		Assert.Equal(0, Hits("/warehouse/" + checksum));
	}

	[Fact]
	public void AFileWhoseBytesMissTheChecksumIsRetriedThenDroppedWithAnError()
	{
		string checksum = Md5(Encoding.UTF8.GetBytes("expected"));
		Put(checksum, Encoding.UTF8.GetBytes("tampered"));

		// Both strings are 8 bytes, so the length matches and only the checksum differs.
		var done = Singleton<WarehouseManager>.Instance.AutodownloadFile(new WarehouseEntry(checksum, 8));
		Engine.Run(3000, () => done.isDone, 1);

		Assert.True(done.isError);
		// The first attempt plus networkRetries retries.
		Assert.Equal(AppConfig.networkRetries + 1, Hits("/warehouse/" + checksum));
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, checksum)));
	}

	[Fact]
	public void AnUnreadableIndexEndsTheAutoDownloadWithNothingFetched()
	{
		Put(WarehouseAutoDownload.kListFilename, Encoding.UTF8.GetBytes("not thrift"));

		var auto = Singleton<WarehouseAutoDownload>.Instance;
		Engine.Run(3000, () => auto == null, 1);

		Assert.True(auto == null, "the auto download did not end");
		// Only the index path was requested, so no entry from the unreadable index was fetched.
		lock (files) Assert.Equal(new[] { "/warehouse/" + WarehouseAutoDownload.kListFilename }, hits.Keys.Where(k => k.StartsWith("/warehouse/")));
	}
}
