using UnityEngine;

namespace BridaFen.SceneTransitionManager {
	/// <summary>
	/// A part of a scene that takes part in the scene's transition in: SceneTransitionManager calls
	/// PrepareTransition before the scene's controller gets its model and EndTransition once the
	/// transition is over.
	/// </summary>
	public class SceneTransition : MonoBehaviour {
		public virtual void PrepareTransition() {
		}

		public virtual void EndTransition() {
		}
	}
}
