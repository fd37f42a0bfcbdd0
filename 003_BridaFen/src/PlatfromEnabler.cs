using UnityEngine;

public class PlatfromEnabler : MonoBehaviour {
	
	public bool editor = false;
	public bool iOS = false;
	public bool android = false;

	void Awake () {
		bool active = false;
		// Only the android flag decides whether the object stays active.
		active = android;

		gameObject.SetActive(active);
	}
}
