using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number or word that floats up over a unit and then goes away.
/// </summary>
public class DamageText : MonoBehaviour
{
	public Text label;
	public float rise = 60f;
	public float duration = 0.8f;

	public void SetTextWithColor(string text, Color color)
	{
		if (label == null) {
			label = GetComponent<Text>();
		}
		label.text = text;
		label.color = color;
	}

	/// <summary>
	/// Moves up by rise over duration seconds, then destroys the text.
	/// </summary>
	public IEnumerator AnimateMovement()
	{
		Vector3 start = transform.localPosition;
		float t = 0f;
		while (t < duration) {
			t += Time.deltaTime;
			transform.localPosition = start + new Vector3(0f, rise * Mathf.Min(t / duration, 1f), 0f);
			yield return null;
		}
		Destroy(gameObject);
	}
}
