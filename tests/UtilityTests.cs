/*
 * Tests engine-side utilities one at a time: the bridge from trace output to the engine log,
 * download error-rate tracking, the dependency graph, timers and time machines, promises awaited
 * by coroutines, object pooling, and the TCP writers through which the all-seen eye streams
 * recorded UI events. Socket tests listen on a loopback port and play the viewer. Engine tests
 * start an empty test scene and drive frames through Engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BridaFen.Collections;
using BridaFen.TimeModule;
using BridaFen.Vellenex;
using BridaFen.Vellenex.DataOutput;
using BridaFen.Vellenex.Remote;
using BridaFen.Vellenex.Watcher.UUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UtilityTests
{
	/// <summary>Runs body with a UnityTraceLogger installed, and returns what reached the engine log.</summary>
	static List<KeyValuePair<LogType, string>> Traced(Action body)
	{
		var logged = new List<KeyValuePair<LogType, string>>();
		Application.LogCallback capture = (text, stack, type) => logged.Add(new KeyValuePair<LogType, string>(type, text));
		var listener = new UnityTraceLogger();
		Application.logMessageReceived += capture;
		// Both hooks are removed in finally, so a failing body leaves no listener behind for later
		// tests.
		System.Diagnostics.Trace.Listeners.Add(listener);
		try
		{
			body();
		}
		finally
		{
			System.Diagnostics.Trace.Listeners.Remove(listener);
			Application.logMessageReceived -= capture;
		}
		return logged;
	}

	[Fact]
	public void ErrorTrackingTracesItsErrorRateToTheEngineLog()
	{
		var tracking = new ErrorTracking(TimeSpan.FromMinutes(1), 0.4f);
		tracking.AddResult(true);
		// One success and one failure give a rate of 0.5, over the 0.4 threshold.
		tracking.AddResult(false);

		bool isError = false;
		// Reading IsError traces the rate, which the installed listener forwards to the engine
		// log.
		var logged = Traced(() => isError = tracking.IsError);

		Assert.True(isError);
		Assert.Contains(logged, l => l.Key == LogType.Log && l.Value.StartsWith("EZBundles: Download error rate: "));
	}

	[Fact]
	public void TraceLinesAreLoggedAtTheirSeverityWithTheirTextOnly()
	{
		var listener = new UnityTraceLogger();
		var logged = Traced(() =>
		{
			listener.WriteLine("Game.exe Warning : 3 : low memory");
			listener.WriteLine("Game.exe Error : 7 : download failed");
			listener.WriteLine("plain line");
		});

		// A line shaped "source Severity : id : text" is logged at that severity with only its
		// text; any other line is logged unchanged as a plain Log.
		Assert.Equal(new[]
		{
			new KeyValuePair<LogType, string>(LogType.Warning, "low memory"),
			new KeyValuePair<LogType, string>(LogType.Error, "download failed"),
			new KeyValuePair<LogType, string>(LogType.Log, "plain line"),
		}, logged);
	}

	[Fact]
	public void ErrorRateExactlyAtTheThresholdIsNoError()
	{
		var tracking = new ErrorTracking(TimeSpan.FromMinutes(1), 0.5f);
		Assert.False(tracking.IsError);
		tracking.AddResult(true);
		tracking.AddResult(false);
		// 1 failure in 2 is 0.5, equal to the threshold, so still no error; 2 in 3, about 0.67, is
		// over it.
		Assert.False(tracking.IsError);
		tracking.AddResult(false);
		Assert.True(tracking.IsError);
	}

	[Fact]
	public void DependencyGraphFindsTheCycleAndOrdersAnAcyclicGraphDependenciesFirst()
	{
		var graph = new DependencyGraph<int>();
		graph.Add("ui", 1);
		graph.Add("atlas", 2);
		graph.Add("font", 3);
		graph.AddDependency("ui", "atlas");
		graph.AddDependency("ui", "font");
		graph.AddDependency("atlas", "font");

		Assert.Empty(graph.DetectCycles());
		// ui depends on atlas and font, and atlas on font, so font comes first and ui last.
		Assert.Equal(new[] { "font", "atlas", "ui" }, graph.TopologicalOrder());

		graph.AddDependency("font", "ui");
		var cycle = Assert.Single(graph.DetectCycles());
		// The edge from font back to ui closes one cycle through all three; its members are sorted
		// because the cycle's start is not fixed.
		Assert.Equal(new[] { "atlas", "font", "ui" }, cycle.OrderBy(k => k).ToArray());
		Assert.Throws<InvalidOperationException>(() => graph.TopologicalOrder());
	}

	[Fact]
	public void ASelfDependencyIsNoCycleButAMissingDependencyHasNoOrder()
	{
		var graph = new DependencyGraph();
		graph.Add("a", null);
		graph.AddDependency("a", "a");
		Assert.Empty(graph.DetectCycles());
		// A node that depends on itself is not reported as a cycle and is still ordered.
		Assert.Equal(new[] { "a" }, graph.TopologicalOrder());

		graph.AddDependency("a", "b");
		var error = Assert.Throws<InvalidOperationException>(() => graph.TopologicalOrder());
		// A dependency on a key never added makes ordering throw, with that key named in the
		// message.
		Assert.Contains("b", error.Message);
	}

	[Fact]
	public void TimerElapsesOnceTheTimeMachineHasAdvancedItsDuration()
	{
		Program.Start("EmptyTestScene");
		var machine = new GameObject("Time").AddComponent<UnityTimeMachineDecorator>();
		var timer = new TimerFactory(machine).Create();
		timer.duration = 0.5f;
		int elapsed = 0;
		timer.Elapsed += () => elapsed++;
		timer.Reset();

		// Engine.Run returns how many frames ran; at FrameTime each, that must come to 0.5 s plus
		// at most two frames.
		int frames = Engine.Run(100, () => elapsed > 0);

		Assert.Equal(1, elapsed);
		Assert.InRange(frames * Engine.FrameTime, 0.5f, 0.5f + 2 * Engine.FrameTime);
		// Without autoReset the timer disables itself after firing, and 30 more frames bring no
		// second call.
		Assert.False(timer.enabled);
		Engine.Run(30);
		Assert.Equal(1, elapsed);
	}

	[Fact]
	public void TimeScaleSpeedsTheTimerAndAutoResetRestartsIt()
	{
		var provider = new ManualTime();
		// The second argument is a time scale of 2, and the provider's clock is moved by hand.
		var machine = new TimeMachine(provider, 2f);
		var timer = new Timer { duration = 1f, autoReset = true };
		machine.Register(timer);
		int elapsed = 0;
		timer.Elapsed += () => elapsed++;
		timer.Reset();

		provider.Time = 0.3f;
		machine.Tick();
		// 0.3 s at scale 2 counts as 0.6, leaving 1 - 0.6 = 0.4.
		Assert.Equal(0.4f, timer.remaining, 3);
		provider.Time = 0.6f;
		machine.Tick();
		// Another 0.3 s counts as 0.6 more, 1.2 in all, so the timer fires once; autoReset keeps
		// it enabled, and totalTime restarts at 0 rather than at the 0.2 overshoot.
		Assert.Equal(1, elapsed);
		Assert.True(timer.enabled);
		Assert.Equal(0f, timer.totalTime);
	}

	class ManualTime : ITimeProvider
	{
		public float Time { get; set; }
	}

	class Waiter : MonoBehaviour
	{
		public string Result;
		public System.Collections.IEnumerator Wait(Future<string> future)
		{
			// Waits inside the coroutine until the future completes, then reads its value.
			yield return StartCoroutine(future.WaitForCompletion());
			Result = future.value;
		}
	}

	[Fact]
	public void ACoroutineWaitingOnAPromiseResumesWhenItSucceeds()
	{
		Program.Start("EmptyTestScene");
		var promise = new Promise<string>();
		var waiter = new GameObject("Waiter").AddComponent<Waiter>();
		waiter.StartCoroutine(waiter.Wait(promise));
		Engine.Run(3);
		Assert.Null(waiter.Result);

		promise.Succeed("bundle.unity3d");
		Engine.Run(3);
		Assert.Equal("bundle.unity3d", waiter.Result);

		Future<string> late = null;
		// A done callback set after completion runs at once and is handed the promise itself.
		promise.SetDoneProc(f => late = f);
		Assert.Same(promise, late);
	}

	[Fact]
	public void AFailWithoutAnExceptionStillCountsAsAnError()
	{
		var inner = new Promise<int>();
		inner.Fail((Exception)null);
		// Failing with a null exception still marks the promise as errored.
		Assert.True(inner.isError);

		var outer = new Promise<string>();
		outer.Fail(inner);
		Assert.True(outer.isDone);
		// Failing the outer promise with the inner one completes it and carries over the very same
		// error object.
		Assert.Same(inner.error, outer.error);
	}

	/// <summary>A pool of buffers as a caller writes one: cleared when returned.</summary>
	class BufferPool : Pool<List<int>>
	{
		public int Created, Disposed;
		public BufferPool(int max) : base(max) { }
		public override List<int> Create() { Created++; return new List<int>(); }
		public override void PrepareForReturn(List<int> instance) { }
		/// <summary>
		/// Returned buffers are cleared as they go back into the queue, so a reused one comes out
		/// empty.
		/// </summary>
		public override void PrepareForEnqueue(List<int> instance) { instance.Clear(); }
		public override void Dispose(List<int> instance) { Disposed++; }
	}

	[Fact]
	public void PoolHandsBackAReturnedInstanceAndDisposesPastItsLimit()
	{
		var pool = new BufferPool(1);
		var first = pool.Get();
		first.Add(7);
		pool.Return(first);

		var again = pool.Get();
		Assert.Same(first, again);
		Assert.Empty(again);
		Assert.Equal(1, pool.Created);

		var second = pool.Get();
		pool.Return(again);
		pool.Return(second);
		Assert.Equal(2, pool.Created);
		// With both again and second out, a second instance is created; returning both keeps one,
		// the limit, and disposes the other.
		Assert.Equal(1, pool.Disposed);
		Assert.Equal(1, pool.Count);
	}

	[Fact]
	public void TcpWriterSendsQueuedDataOnTheNextFrameToTheServiceHost()
	{
		Program.Start("EmptyTestScene");
		// Port 0 lets the system pick a free port, which the service is then pointed at.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			var service = new GameObject("TCPService").AddComponent<TCPService>();
			service.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			service.StartService();
			// AcceptTcpClient waits for the connection that StartService opened.
			using (var viewer = listener.AcceptTcpClient())
			{
				var reader = new StreamReader(viewer.GetStream());
				var writer = new TCPDataWriter(service);
				writer.WriteData("dropped while off");
				writer.Enable = true;
				writer.WriteData("queued");
				writer.ForceWriteData("forced");

				Assert.Equal("forced", reader.ReadLine());
				Engine.Step();
				// WriteData while disabled is dropped; once enabled it queues until the next
				// frame, while ForceWriteData sends at once, so the forced line arrives first.
				Assert.Equal("queued", reader.ReadLine());
			}
		}
		finally
		{
			listener.Stop();
		}
	}

	[Fact]
	public void TcpServiceWithoutAViewerDropsMessages()
	{
		Program.Start("EmptyTestScene");
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		// The port comes from a listener that is then stopped, so nothing listens on it.
		listener.Stop();

		var service = new GameObject("TCPService").AddComponent<TCPService>();
		service.Port = port;
		service.StartService();
		Assert.False(service.IsConnected);
		new TCPDataWriter(service).ForceWriteData("nobody listens");
		// The test passes if a forced write and a frame with no connection throw nothing.
		Engine.Step();
	}

	[Fact]
	public void TheAllSeenEyeRecordsAButtonClickIntoItsWriters()
	{
		Program.Start("EmptyTestScene");
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			// The shared service is pointed at the listener before the eye is first used.
			SingletonComponent<TCPService>.instance.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			var eye = TheAllSeenEye.instance;
			using (var viewer = listener.AcceptTcpClient())
			{
				// The five-second timeout turns a missing line into a failure instead of a hang.
				viewer.ReceiveTimeout = 5000;
				var reader = new StreamReader(viewer.GetStream());
				var logged = new List<string>();
				Application.LogCallback capture = (text, stack, type) => logged.Add(text);
				Application.logMessageReceived += capture;
				// Enabling the log writer makes each recorded event reach the engine log checked
				// below.
				eye.Writer.EnableWriter(WriterType.Log, true);

				var button = new GameObject("PlayButton").AddComponent<Button>();
				eye.OpenEyes();
				Engine.Run(30, () => button.GetComponent<ButtonWatcher>() != null);
				Assert.Equal(1, eye.WatchersCount);

				button.onClick.Invoke();
				// The writer controller drains its queue in its Update, the service sends in its own.
				Engine.Run(2);

				string line;
				// Lines are skipped until one mentions OnClick, as other events may come first.
				while ((line = reader.ReadLine()) != null && !line.Contains("OnClick")) { }
				Assert.Contains("\"name\": \"PlayButton\"", line);
				Assert.Contains("\"event_type\": \"UnityUI\"", line);
				Assert.Contains(logged, l => l.StartsWith("[LogDataWriter][WriteData]: ") && l.Contains("OnClick") && l.Contains("/PlayButton:UnityEngine.UI.Button"));
				Application.logMessageReceived -= capture;

				// The viewer's command closes the eyes: the watcher goes with its installer.
				var writer = new StreamWriter(viewer.GetStream()) { AutoFlush = true };
				writer.WriteLine("CloseEyes");
				// CloseEyes goes over the same socket as a line and must take effect within 100
				// frames.
				Engine.Run(100, () => !eye.EyesState, 5);
				Assert.False(eye.EyesState);
				Engine.Step();
				Assert.Null(button.GetComponent<ButtonWatcher>());
				Assert.Equal(0, eye.WatchersCount);
			}
		}
		finally
		{
			listener.Stop();
		}
	}
}
