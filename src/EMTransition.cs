using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen transition effect: it shows itself, plays for its duration and hides again.
/// </summary>
public class EMTransition : MonoBehaviour
{
	public float duration = 0.5f;

	public bool IsPlaying { get; private set; }

	public void Play()
	{
		gameObject.SetActive(true);
		StartCoroutine(PlayCoroutine());
	}

	/// <summary>
	/// Ends when the transition has finished.
	/// </summary>
	public IEnumerator PlayCoroutine()
	{
		IsPlaying = true;
		gameObject.SetActive(true);
		yield return new WaitForSeconds(duration);
		IsPlaying = false;
		gameObject.SetActive(false);
	}
}
