using UnityEngine;

namespace BridaFen.Vellenex.Remote {

	/// <summary>
	/// Takes commands from the viewer over the TCP service and passes them to the eye on the same
	/// object: "OpenEyes", "CloseEyes" and "Refresh". Other lines are logged and ignored.
	/// </summary>
	public class RemoteControl : MonoBehaviour {

		private static readonly string[] COMMANDS = { "OpenEyes", "CloseEyes", "Refresh" };

		private IRemoteChannel _channel;

		private void Start() {

			_channel = SingletonComponent<TCPService>.instance;
			_channel.SubscribeOnMessageReceived(OnMessageReceived);
		}

		private void OnMessageReceived(object message) {

			string command = message == null ? string.Empty : message.ToString().Trim();

			if (System.Array.IndexOf(COMMANDS, command) < 0) {
				Debug.LogWarning("[RemoteControl][OnMessageReceived] Unknown command [" + command + "]");
				return;
			}

			gameObject.SendMessage(command, SendMessageOptions.DontRequireReceiver);
		}

		private void OnDestroy() {

			if (_channel != null) {
				_channel.UnsubscribeOnMessageReceived(OnMessageReceived);
				_channel = null;
			}
		}
	}

}
