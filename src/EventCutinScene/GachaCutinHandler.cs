/*
 * Gacha variant of the character reveal: it takes its intro wait from the length of the "overlay"
 * animation and its per-character reveal delay from the length of "flash", then runs the base
 * sequence.
 */
using System.Collections;
using UnityEngine;
using ThriftMasterData;
using BridaFen.Supernova.Client;

namespace EventCutinScene
{
	public class GachaCutinHandler : NewCharacterCutinHandler
	{
		// Component
		public AnimationHandler animationHandler;

		public override IEnumerator StartAnimationSequence()
		{
			effectDelay = animationHandler.GetAnimationDuration ("overlay");
			characterDelay = animationHandler.GetAnimationDuration ("flash");
			yield return StartCoroutine (base.StartAnimationSequence ());
		}
	}
}
