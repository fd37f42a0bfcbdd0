/*
 * Runs a two-step forfeit. The first click starts a three-second real-time countdown and swaps the
 * button to its cancel face. A second click before the countdown ends stops it. When the countdown
 * finishes, the button is disabled and SendForfeit is raised.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ForfeitController : MonoBehaviour
{
	public BBButton forfeitButton;

	public GameObject forfeitObject;
	public GameObject cancelForfeitObject;

	public event Action SendForfeit;
	public event Action<bool> ForfeitStatusChange = delegate {};

	private Coroutine forfeitCoroutine;

	public void OnForfeitClicked() 
	{
		if(IsForfeiting) {
			Cancel();
		} else {
			forfeitCoroutine = StartCoroutine(StartForfeit());
		}
		ForfeitStatusChange(IsForfeiting);
	}

	public bool IsForfeiting {
		get {
			 // The pending state comes only from the stored coroutine handle, so Cancel must null
			 // it for this to read false.
			 return forfeitCoroutine != null;
		}
	}

	private IEnumerator StartForfeit()
	{
		UpdateButtonText(false);

		float timePassed = 0f;
		while (timePassed < 3f)
		{
			// Unscaled delta time keeps the wait in real time when the game is sped up, slowed
			// down or paused.
			timePassed += Time.unscaledDeltaTime;
			yield return null;
		}

		forfeitButton.interactable = false;
		// Copying the event to a local keeps the null check and the call on the same delegate.
		var saFn = SendForfeit;
		if (saFn != null)
		{
			saFn();
		}
	}

	private void Cancel()
	{
		StopCoroutine(forfeitCoroutine);
		forfeitCoroutine = null;
		UpdateButtonText(true);
		ForfeitStatusChange(IsForfeiting);
	}

	private void UpdateButtonText(bool isForfeit)
	{
		forfeitObject.SetActive(isForfeit);
		cancelForfeitObject.SetActive(!isForfeit);
	}

	public void setActive(bool active) {
		forfeitButton.gameObject.SetActive(active);

		// Hiding the button mid-countdown cancels it, so a hidden button cannot complete a
		// forfeit.
		if(IsForfeiting && !active) {
			Cancel(); 
		}
	}
}
