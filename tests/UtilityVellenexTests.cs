using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BridaFen.Vellenex;
using BridaFen.Vellenex.DataOutput;
using BridaFen.Vellenex.Remote;
using BridaFen.Vellenex.Watcher.UUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public partial class UtilityTests
{
	[Fact]
	public void TheAllSeenEyeRecordsAButtonClickIntoItsWriters()
	{
		Program.Start("EmptyTestScene");
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			SingletonComponent<TCPService>.instance.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			var eye = TheAllSeenEye.instance;
			using (var viewer = listener.AcceptTcpClient())
			{
				viewer.ReceiveTimeout = 5000;
				var reader = new StreamReader(viewer.GetStream());
				var logged = new List<string>();
				Application.logMessageReceived += (text, stack, type) => logged.Add(text);
				eye.Writer.EnableWriter(WriterType.Log, true);

				var button = new GameObject("PlayButton").AddComponent<Button>();
				eye.OpenEyes();
				Engine.Run(30, () => button.GetComponent<ButtonWatcher>() != null);
				Assert.Equal(1, eye.WatchersCount);

				button.onClick.Invoke();
				// The writer controller drains its queue in its Update, the service sends in its own.
				Engine.Run(2);

				string line;
				while ((line = reader.ReadLine()) != null && !line.Contains("OnClick")) { }
				Assert.Contains("\"name\": \"PlayButton\"", line);
				Assert.Contains("\"event_type\": \"UnityUI\"", line);
				Assert.Contains(logged, l => l.StartsWith("[LogDataWriter][WriteData]: ") && l.Contains("OnClick") && l.Contains("/PlayButton:UnityEngine.UI.Button"));

				// The viewer's command closes the eyes: the watcher goes with its installer.
				var writer = new StreamWriter(viewer.GetStream()) { AutoFlush = true };
				writer.WriteLine("CloseEyes");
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
