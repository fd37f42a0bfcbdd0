using UnityEngine;

namespace BridaFen.Vellenex.Utilities {

	/// <summary>
	/// Screen size in pixels, as floats for the rect arithmetic of the watchers.
	/// </summary>
	public static class ScreenUtility {

		public static float width {
			get { return Screen.width; }
		}

		public static float height {
			get { return Screen.height; }
		}
	}

}
