/*
 * Prints data to the Unity console. WriteData honours the Enable flag, which starts false, while
 * ForceWriteData always prints. Close has nothing to release.
 */
using UnityEngine;

namespace BridaFen.Vellenex.DataOutput {
	public class LogDataWriter : IDataWriter {

		private bool _isEnabled;

		public LogDataWriter() {
			
		}
			
		public bool Enable{
			get { return _isEnabled; }
			set { _isEnabled = value; }
		}

		public void WriteData(object data){

			if (!_isEnabled) {
				return;
			}

			Debug.Log("[LogDataWriter][WriteData]: " + data.ToString());
		}

		public void ForceWriteData(object data) {
			Debug.Log("[LogDataWriter][WriteData]: " + data.ToString());
		}

		public void Close(){}

	}

}
