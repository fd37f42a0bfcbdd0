using UnityEngine;

public class PlatfromEnabler : MonoBehaviour {
	
	public bool editor = false;
	public bool iOS = false;
	public bool android = false;

	void Awake () {
		bool active = false;
		// The editor or iOS flag decides in the editor or on iOS; otherwise the android flag decides whether the object stays active.
#if UNITY_EDITOR
		active = editor;
#elif UNITY_IOS
		active = iOS;
#else
		active = android;
#endif

		gameObject.SetActive(active);
	}
}
