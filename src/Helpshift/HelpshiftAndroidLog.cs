/*
 * Forwards log messages to the Android com.helpshift.support.Log class through static JNI calls,
 * loading the Java class on first use.
 */
using UnityEngine;

namespace Helpshift {
	public class HelpshiftAndroidLog {
		private static AndroidJavaClass logger;
		private static void initLogger () {
			if(logger == null) {
				logger = new AndroidJavaClass ("com.helpshift.support.Log");
			}
		}
		
		/// <summary>
		/// Private so the class is used only through its static methods.
		/// </summary>
		private HelpshiftAndroidLog () {
			
		}
		
		public static int v(string tag, string log) {
			initLogger ();
			// Each level method calls the Java method of the same name and returns its int result.
			return logger.CallStatic<int> ("v",tag,log);
		}
		
		public static int d(string tag, string log) {
			initLogger ();
			return logger.CallStatic<int> ("d",tag,log);
		}
		
		public static int i(string tag, string log) {
			initLogger ();
			return logger.CallStatic<int> ("i",tag,log);
		}
		
		public static int w(string tag, string log) {
			initLogger ();
			return logger.CallStatic<int> ("w",tag,log);
		}
		
		public static int e(string tag, string log) {
			initLogger ();
			return logger.CallStatic<int> ("e",tag,log);
		}
	}
}
