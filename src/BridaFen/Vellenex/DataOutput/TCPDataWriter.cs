/*
 * Forwards data to a remote channel. WriteData sends only while enabled (false by default) and
 * while a channel is set. ForceWriteData uses the channel's forced send without checking the flag.
 * Close drops the channel, after which WriteData does nothing.
 */
using BridaFen.Vellenex.Remote;

namespace BridaFen.Vellenex.DataOutput {

	public class TCPDataWriter : IDataWriter {

		private bool 				_isEnabled;
		private IRemoteChannel 		_remoteChannel;

		public TCPDataWriter(IRemoteChannel channel) {
			_remoteChannel = channel;
		}

		public bool Enable{
			get { return _isEnabled; }
			set { _isEnabled = value; }
		}

		public void WriteData(object data) {

			if (!_isEnabled) {
				return;
			}

			if (_remoteChannel == null) {
				return;
			}

			_remoteChannel.SendClientMessage(data);
		}

		public void ForceWriteData(object data) {
			_remoteChannel.ForceSendClientMessage(data);
		}
			
		public void Close() {
			_remoteChannel = null;
		}

	}

}
