/*
 * Reveals a list of characters one at a time. StartAnimationSequence waits effectDelay, enables
 * taps and starts the reveal for the current index. OnNext moves the index, stops any reveal in
 * progress, hides the previous character and starts the next. SetCharacters must be called first,
 * because every step reads getCharaParams.
 */
using System;
using System.Collections;
using UnityEngine;
using ThriftMasterData;
using BridaFen.Supernova.Client;

namespace EventCutinScene
{
	public class NewCharacterCutinHandler : MonoBehaviour
	{
		// Components
		public CharacterRevealHandler characterRevealhandler;
		
		protected Action endCallback;
		/// <summary>
		/// Default intro wait in seconds; subclasses may overwrite it before calling the base
		/// sequence. characterDelay stays 0 unless a subclass sets it.
		/// </summary>
		protected float effectDelay = 0.1f;
		protected float characterDelay;
		protected GetCharaParam[] getCharaParams;
		
		protected int currentIndex;
		
		/// <summary>
		/// Stays false until the intro wait ends. Until then OnNext reports "more characters"
		/// without advancing.
		/// </summary>
		protected bool respondToTap;
		
		private Coroutine characterAnimation;
		private Coroutine revealStep;
		
		public void SetCharacters(GetCharaParam[] getCharaParams)
		{
			this.getCharaParams = getCharaParams;
		}

		public virtual IEnumerator StartAnimationSequence()
		{
			// With an empty list the sequence ends at once, and respondToTap is never set.
			bool sequenceIsEmpty = getCharaParams.Length <= 0;			
			
			if (sequenceIsEmpty)
			{
				yield break;
			}
			
			yield return new WaitForSeconds(effectDelay);
			
			respondToTap = true;
			characterAnimation = StartCoroutine (StartCharacterAnimation ());
			yield return characterAnimation;
		}
		
		protected IEnumerator StartCharacterAnimation()
		{
			bool sequenceIsEmpty = getCharaParams.Length <= 0;
			bool sequenceIsFinished = currentIndex >= getCharaParams.Length;
			bool invalid = currentIndex < 0;
			
			if (sequenceIsEmpty || sequenceIsFinished || invalid)
			{
				yield break;
			}
			
			GetCharaParam info = getCharaParams[currentIndex];
			var charStats = new CharacterStats(info.CharId, 0);			
			// Reveals the character after characterDelay, waits 0.1 seconds, then shows its info.
			// Both steps are stored in revealStep so that OnNext can stop whichever one is
			// running.
			revealStep = StartCoroutine (characterRevealhandler.RevealCharacter (characterDelay, charStats.Id));
			yield return revealStep;
			yield return new WaitForSeconds(0.1f);
			revealStep = StartCoroutine (characterRevealhandler.RevealInfo (charStats, info));
			yield return revealStep;
			
		}
		
		protected void ResetCharaterAnimation()
		{
			characterRevealhandler.HideCharacter ();
			characterRevealhandler.HideInfo ();
		}
		
		// Returns false if there are no more characters
		public bool OnNext()
		{
			if (respondToTap == false)
			{
				return true;
			}
			
			// Example with 3 characters: taps move the index 0→1→2, and the third tap makes it 3
			// and returns false.
			currentIndex++;
			
			bool charactersAreFinished = currentIndex >= getCharaParams.Length;
			bool invalid = currentIndex < 0;
			
			if (charactersAreFinished || invalid)
			{
				return false;
			}
			else
			{
				// Stop the reveal that is already running, including its current step.
				if (characterAnimation != null) StopCoroutine(characterAnimation);
				if (revealStep != null) StopCoroutine(revealStep);
				// Hides the interrupted character and its info before the next reveal begins.
				ResetCharaterAnimation();
				characterAnimation = StartCoroutine(StartCharacterAnimation());
			}
			
			return true;
		}
	}

}
