/*
 * Each click toggles the global time scale between 1x and 10x and shows the multiplier on a label,
 * such as "x 10.0"; the button starts hidden.
 */
using UnityEngine;

public class FastForwardButton : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		EventDelegate.Add(button.onClick, Trigger);

		gameObject.SetActive(false);
	}
	
	private float speedScale = 1f;

	void Trigger()
	{
		speedScale = speedScale == 1f ? 10f : 1f;
		speedLabel.text = "x "  + string.Format("{0:F1}",speedScale);
		Time.timeScale = speedScale;
	}
	
	public BBUIButton button;
	public UILabel speedLabel;
}
