using UnityEngine;

/// <summary>
/// Shake to toggle target.  Useful for development
/// </summary>
public class ShakeToggler : MonoBehaviour
{
	public GameObject target;

	private bool isTogglable;
	public float threshold = 2.0f;

	// Update is called once per frame
	void Update ()
	{
		// A press on the first frame never counts, because isTogglable becomes true there. The
		// space key stands in for a shake in the editor. While the device is shaking hard, the
		// target flips on every frame.
		if (isTogglable && (Input.GetKeyDown(KeyCode.Space) || Input.acceleration.magnitude > threshold))
		{
			target.SetActive(!target.activeInHierarchy);
		} else {
			isTogglable = true;
		}
	}
}
