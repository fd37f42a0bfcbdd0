using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace BridaFen.Vellenex.Remote {

	/// <summary>
	/// Line-based TCP channel to the viewer at host:port. Each message goes out as its ToString
	/// plus a newline; each line that comes back is handed to the subscribers on the main thread.
	/// Queued messages are sent in Update, forced ones at once.
	/// </summary>
	public class TCPService : MonoBehaviour, IRemoteChannel {

		[SerializeField] private string		_host = "127.0.0.1";
		[SerializeField] private int		_port = 8095;

		private TcpClient					_client;
		private StreamWriter				_writer;
		private Thread						_readThread;
		private Queue<object>				_outgoing = new Queue<object>();
		private Queue<string>				_incoming = new Queue<string>();

		private event Action<object>		_onMessageReceived;

		public string Host {
			get { return _host; }
			set { _host = value; }
		}

		public int Port {
			get { return _port; }
			set { _port = value; }
		}

		public bool IsConnected {
			get { return _client != null && _client.Connected; }
		}

		/// <summary>
		/// Connects once; when nothing listens the service stays off and messages are dropped.
		/// </summary>
		public void StartService() {

			if (_client != null) {
				return;
			}

			try {
				_client = new TcpClient();
				_client.Connect(_host, _port);
				_writer = new StreamWriter(_client.GetStream(), new UTF8Encoding(false));
				_writer.AutoFlush = true;
			} catch (Exception ex) {
				Debug.LogWarning("[TCPService][StartService] No connection to " + _host + ":" + _port + " (" + ex.Message + ")");
				StopService();
				return;
			}

			_readThread = new Thread(ReadLoop);
			_readThread.IsBackground = true;
			_readThread.Start(_client);
		}

		public void StopService() {

			if (_client != null) {
				_client.Close();
			}

			_client = null;
			_writer = null;
			_readThread = null;
		}

		public void SendClientMessage(object data) {

			if (data == null) {
				return;
			}

			_outgoing.Enqueue(data);
		}

		public void ForceSendClientMessage(object data) {

			if (data == null) {
				return;
			}

			Send(data.ToString());
		}

		public void SubscribeOnMessageReceived(Action<object> action) {
			_onMessageReceived += action;
		}

		public void UnsubscribeOnMessageReceived(Action<object> action) {
			_onMessageReceived -= action;
		}

		private void Send(string line) {

			if (_writer == null) {
				return;
			}

			try {
				_writer.WriteLine(line);
			} catch (Exception ex) {
				Debug.LogWarning("[TCPService][Send] Connection lost (" + ex.Message + ")");
				StopService();
			}
		}

		private void ReadLoop(object state) {

			TcpClient client = (TcpClient)state;

			try {
				StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null) {
					lock (_incoming) {
						_incoming.Enqueue(line);
					}
				}
			} catch (Exception) {
				// closed by StopService or by the viewer
			}
		}

		private void Update() {

			while (_outgoing.Count > 0) {
				Send(_outgoing.Dequeue().ToString());
			}

			while (true) {
				string line;
				lock (_incoming) {
					if (_incoming.Count == 0) {
						break;
					}
					line = _incoming.Dequeue();
				}

				if (_onMessageReceived != null) {
					_onMessageReceived(line);
				}
			}
		}

		private void OnDestroy() {
			StopService();
		}
	}

}
