using UnityEngine;
using System.Collections;
using BridaFen.UIStack;
using BridaFen.Supernova.Client;
using ThriftMasterData;

public class NewCharacterCutinHandler : MonoBehaviour
{
	public NewCharacterInfoRevealHandler characterInfoHandler;
	public Animator characterCameraAnimator;
	public CharacterProxy characterProxy;

	protected GetCharaParam[] getCharaParams;
	protected int currentIndex;
	
	/// <summary>
	/// will be true after the info is revealed, so the player can tap to go to next character
	/// </summary>
	protected bool respondToTap = false; 
	
	public void SetCharacters(GetCharaParam[] getCharaParams)
	{
		this.getCharaParams = getCharaParams;
	}

	/// <summary>
	/// Plays the reveal for the current character. Later characters are started from OnNext.
	/// </summary>
	public virtual IEnumerator StartAnimationSequence()
	{
		if (getCharaParams.Length <= 0) yield break;

		yield return StartCoroutine(StartRevealSequence());		
	}

	protected IEnumerator StartRevealSequence()
	{
		// Guards against an empty array and an out-of-range index before indexing.
		if (currentIndex < 0 || currentIndex >= getCharaParams.Length || getCharaParams.Length < 1)
		{
			yield break;
		}

		respondToTap = false;

		var info = getCharaParams[currentIndex];
		// Falls back to the master stats when the player does not own the character, and uses the
		// owned character's stats when available.
		var charStats = new CharacterStats(info.Character.Id, 0);
		Gamer.Character gCharacter;
		if(ModelManager.Instance.Get<Gamer>().Characters.TryGetValue(info.Character.Id.ToString(), out gCharacter))
		{
			charStats = gCharacter.GetStats();
		}

		yield return StartCoroutine(RevealCharacter(charStats));

		yield return StartCoroutine(BeforeRevealInfo(charStats));
		
		yield return StartCoroutine(RevealInfo(charStats, info));
	}

	/// <summary>
	/// Will be executed after the character is revealed and before the info is revealed.
	/// Override it to add custom animations.
	/// </summary>
	/// <param name="charStats">Char stats.</param>
	protected virtual IEnumerator BeforeRevealInfo(CharacterStats charStats)
	{
		yield return new WaitForSeconds(0.1f);
		
		// Subclasses must keep this assignment last, or taps will never advance to the next
		// character.
		respondToTap = true; // add your extra animations before this statement 
	}

	/// <summary>
	/// Reveals the character. Override it to add custom animations.
	/// </summary>
	/// <param name="stats">Stats.</param>
	protected virtual IEnumerator RevealCharacter(CharacterStats stats)
	{
		SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.AddCharacter);

		characterProxy.CharacterId = stats.Id;
		
		characterCameraAnimator.CrossFade("show", 0.0f, 0, 0.0f);
		
		// Waits one frame so the crossfade is applied before the next step runs.
		yield return 0;
	}

	/// <summary>
	/// Reveals the info. Override it to add custom animations.
	/// </summary>
	/// <param name="stats">Stats.</param>
	/// <param name="param">Parameters.</param>
	protected virtual IEnumerator RevealInfo(CharacterStats stats, GetCharaParam param)
	{
		characterInfoHandler.gameObject.SetActive(true);
		
		yield return StartCoroutine(characterInfoHandler.RevealInfo(stats, param));
		// Tapping is enabled only after the info reveal has finished.
		respondToTap = true;
	}
	
	protected virtual void ResetAnimation()
	{
		characterCameraAnimator.CrossFade("on", 0.0f);
		characterInfoHandler.HideInfo();
	}

	/// <summary>
	/// Returns false when no characters remain. It returns true when a tap was ignored or the next
	/// reveal was started.
	/// </summary>
	public bool OnNext()
	{
		if(!respondToTap) 
		{
			// Taps during a reveal are swallowed without advancing, and true is returned so the
			// caller does not treat the sequence as finished.
			return true;
		}

		currentIndex++;
		
		if (currentIndex < 0 || currentIndex >= getCharaParams.Length)
		{
			return false;
		}

		// The string overload is used so the matching StopCoroutine by name can stop this run.
		// StartAnimationSequence starts it by reference, so the first run cannot be stopped this
		// way.
		StopCoroutine("StartRevealSequence");

		ResetAnimation();

		StartCoroutine("StartRevealSequence");

		return true;
	}
}
