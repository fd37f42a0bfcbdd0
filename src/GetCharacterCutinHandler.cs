/*
 * Reveals an array of obtained characters one at a time. Setting the parameter rewinds to index 0
 * and starts StartRevealSequence. That sequence runs RevealCharacter, then BeforeRevealInfo, then
 * shows the info panel, and then sets respondToTap. Each accepted tap through OnNext advances the
 * index. It either restarts the sequence after ResetAnimation or marks the cutin completed once
 * past the last entry. Subclasses change the animation by overriding the virtual steps.
 */
using System.Collections;
using UnityEngine;

public class GetCharacterCutinHandler : CutinHandler<GetCharaParam[]>
{
	[SerializeField]
	protected CharacterInfoReveal characterInfoHandler;
	[SerializeField]
	protected Animator characterAnimator;
	[SerializeField]
	protected CharacterProxy characterProxy;
	[SerializeField]
	protected AnimationHandler animationHandler;

	protected GetCharaParam[] getCharaParams;
	protected int currentIndex;
	protected bool respondToTap;

	protected override void OnParamSet ()
	{
		getCharaParams = cutinParam;
		currentIndex = 0;
		// Started by name so that RestartSequence can stop it with StopCoroutine using the same
		// name.
		StartCoroutine ("StartRevealSequence");
	}

	protected IEnumerator StartRevealSequence ()
	{
		// An empty array or an index out of range ends the sequence at once and leaves
		// respondToTap unchanged.
		if (currentIndex < 0 || currentIndex >= getCharaParams.Length || getCharaParams.Length < 1)
			yield break;
		// Taps are ignored while the reveal animation runs.
		respondToTap = false;
		GetCharaParam param = getCharaParams [currentIndex];
		yield return StartCoroutine (RevealCharacter (param));
		yield return StartCoroutine (BeforeRevealInfo (param.Character));
		RevealInfo (param);
		respondToTap = true;
	}

	protected virtual IEnumerator RevealCharacter (GetCharaParam param)
	{
		CharacterStats stats = param.Character;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundEffect (SoundManager.SoundEffect.AddCharacter);

		characterProxy.CharacterId = stats.Id;
		characterAnimator.CrossFade ("fadeIn", 0);

		yield return new WaitForSeconds (animationHandler.GetAnimationDuration ("characterFadeIn"));

		characterAnimator.CrossFade ("fadeOut", 0);
		characterProxy.EnableParticles (true, true);

		yield return new WaitForSeconds (animationHandler.GetAnimationDuration ("characterFadeOut"));
		characterAnimator.CrossFade ("on", 0);
	}

	protected virtual IEnumerator BeforeRevealInfo (CharacterStats charStats)
	{
		yield return new WaitForSeconds (0.1f);

		respondToTap = true;
	}

	protected void RevealInfo (GetCharaParam param)
	{
		characterInfoHandler.gameObject.SetActive (true);
		characterInfoHandler.RevealInfo (param);
	}

	protected virtual void ResetAnimation ()
	{
		characterAnimator.CrossFade ("off", 0);
		characterInfoHandler.HideInfo ();
		characterProxy.EnableParticles (false, true);
	}

	protected IEnumerator RestartSequence ()
	{
		StopCoroutine ("StartRevealSequence");
		ResetAnimation ();
		// wait until the end of the frame to restart the sequence.
		// will solve the double reveal bug.
		yield return new WaitForEndOfFrame ();
		StartCoroutine ("StartRevealSequence");
	}

	public override void OnNext ()
	{
		if (respondToTap)
		{
			// Example with three characters: taps move the index to 1 and then 2, each restarting
			// the sequence. The third tap makes it 3, which is past the end, so the cutin
			// completes.
			currentIndex++;
			if (currentIndex < 0 || currentIndex >= getCharaParams.Length)
			{
				CutinCompleted = true;
			}
			else {
				StartCoroutine ("RestartSequence");
			}
		}
	}
}
