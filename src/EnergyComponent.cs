using UnityEngine;
using UnityEngine.UI;
using BridaFen.Supernova.Client;

/// <summary>
/// One energy gauge of the header: the amount over the maximum, its bar, and the time left until
/// it is full again (hidden once recoverAt, a unix time, is reached).
/// </summary>
public class EnergyComponent : MonoBehaviour
{
	public Text value;
	public Image bar;
	public Text timer;

	public void UpdateView (int current, int max, int recoverAt)
	{
		value.text = string.Format ("{0}/{1}", current, max);
		bar.fillAmount = max > 0 ? (float)current / max : 0f;

		int secondsLeft = recoverAt - ServerTime.CurrentServerUnixTime;
		timer.gameObject.SetActive (secondsLeft > 0);
		if (secondsLeft > 0) {
			System.TimeSpan left = System.TimeSpan.FromSeconds (secondsLeft);
			timer.text = string.Format ("{0:D2}:{1:D2}", left.Hours, left.Minutes);
		}
	}
}
