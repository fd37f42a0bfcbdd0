/*
 * Shows the object for the length of a transition, recording its own active flag in
 * PrepareTransition and restoring it in EndTransition.
 */
using UnityEngine;

namespace BridaFen.SceneTransitionManager {
	[AddComponentMenu("SceneTransitions/TemporaryActivate")]
	public class SceneTransitionActivate : SceneTransition {
		private bool original;

		public override void PrepareTransition() {
			original = gameObject.activeSelf;
			gameObject.SetActive(true);
			base.PrepareTransition();
		}

		public override void EndTransition() {
			gameObject.SetActive(original);
			base.EndTransition();
		}
	}
}
