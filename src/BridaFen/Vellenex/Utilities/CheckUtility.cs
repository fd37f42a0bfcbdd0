using System.Text;

namespace BridaFen.Vellenex {

	/// <summary>
	/// Checksums used to give watchers a stable ID.
	/// </summary>
	public static class CheckUtility {

		private static uint[] _table;

		/// <summary>
		/// CRC-32 (IEEE, reflected 0xEDB88320) of the UTF-8 bytes, as 8 lower-case hex digits.
		/// </summary>
		public static string ComputeCRC32(string text) {

			if (_table == null) {
				uint[] table = new uint[256];
				for (uint i = 0; i < 256; i++) {
					uint c = i;
					for (int k = 0; k < 8; k++) {
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[i] = c;
				}
				_table = table;
			}

			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(text ?? string.Empty)) {
				crc = _table[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}

			return (crc ^ 0xFFFFFFFFu).ToString("x8");
		}
	}

}
