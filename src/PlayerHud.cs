/*
 * Slides the HUD up by moveOffset and back again on each toggle. It plays the matching arrow
 * animation and raises OnToggleCommanderDetails with the new expanded state. Start records the
 * resting position, so both targets are fixed relative to where the HUD sits at startup.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;
using BridaFen.MVP;

public class PlayerHud : MonoBehaviour
{
	[SerializeField] private Vector3 moveOffset = new Vector3(0f, 170f, 0f);

	[SerializeField] private Animator arrowAnimator;
	private Vector3 origPosition;
	private Vector3 expandedPosition;
	private bool animating;

	public event Action<bool> OnToggleCommanderDetails = delegate { };

	public bool Expanded { get; private set; }

	void Start()
	{
		origPosition = transform.localPosition;
		// With the default offset, a resting position of (0, -300, 0) gives an expanded position
		// of (0, -130, 0).
		expandedPosition = origPosition + moveOffset;
	}

	public void OnToggleButtonClick()
	{
		// Clicks during the 0.2-second tween are ignored, so Expanded cannot flip while the HUD is
		// still moving.
		if (animating) return;
		string anim;
		if (Expanded) {
			StartCoroutine(Move(origPosition));
			anim = "FooterButtonDownAnim";
			Expanded = false;
		}
		else {
			StartCoroutine(Move(expandedPosition));
			anim = "FooterButtonAnim";
			Expanded = true;
		}

		if(null != arrowAnimator) {
			arrowAnimator.CrossFade(anim, 0f);
		}

		OnToggleCommanderDetails(Expanded);
	}

	public void OnBackButton()
	{
		// Back only collapses the HUD; when it is already collapsed, nothing happens and no sound
		// plays.
		if (Expanded) {
			Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.Cancel);
			OnToggleButtonClick();
		}
	}

	private IEnumerator Move(Vector3 targetPosition)
	{
		animating = true;

		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", targetPosition);
		parms.Ease(EaseType.Linear);

		Tweener tweener = HOTween.To(transform, 0.2f, parms);

		yield return StartCoroutine(tweener.WaitForCompletion());
		animating = false;
	}
}
