/*
 * Static wrappers that call a Java client class on Android through Unity's JNI bridge to enable
 * it, initialize it, or raise its log level; each call builds fresh class handles and keeps no
 * state.
 */
using UnityEngine;

public class PZAndroid : MonoBehaviour {
	public static void SetEnabled(bool enabled) {
		AndroidJavaClass jc = new AndroidJavaClass("com.packetzoom.speed.PacketZoomClient");
		jc.CallStatic("setEnabled", enabled);
	}

	public static void Init(string appId, string apiKey) {
		AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The Java init takes the running Unity activity as its first argument, read from
		// UnityPlayer's static currentActivity field.
		AndroidJavaObject activity = jc1.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaClass jc2 = new AndroidJavaClass("com.packetzoom.speed.PacketZoomClient");
		jc2.CallStatic ("init", new object[]{ activity, appId, apiKey });
	}

	public static void EnableDebugLogs() {
		AndroidJavaClass jc1 = new AndroidJavaClass("com.packetzoom.speed.PZLogLevel");
		// The debug level is read as a static Java object and passed to setLogLevel as is.
		AndroidJavaObject pzlogLevelDebug1 = jc1.GetStatic<AndroidJavaObject> ("pzlogDEBUG1");

		AndroidJavaClass jc2 = new AndroidJavaClass("com.packetzoom.speed.PacketZoomClient");
		jc2.CallStatic ("setLogLevel", pzlogLevelDebug1);
	}
}
