using UnityEngine;
using System.Collections;

namespace BridaFen.SceneTransitionManager {
	/// <summary>
	/// Hides child particle systems while a transition is prepared and shows them again when it
	/// begins.
	/// </summary>
	public class HoldParticlesForTransition : MonoBehaviour {

		ParticleSystem[] systems;
		void OnPrepareTransitionIn(){
			StartCoroutine( HoldParticles() );
		}

		IEnumerator HoldParticles() {
			// If we hold and edit the particles in OnPrepareTransitionIn, it won't take effect because
			// they're still holding the state of the anchor object at the end of the transition, so wait a frame first.
			yield return 0;
			systems = this.transform.GetComponentsInChildren<ParticleSystem>();
			foreach(var p in systems){
				p.gameObject.SetActive(false);
			}
		}

		void OnBeginTransitionIn () {
			// Stays null if the transition begins before the delayed frame has run, in which case
			// nothing was hidden.
			if( systems == null ){
				return;
			}
			foreach( var p in systems ){
				p.gameObject.SetActive(true);
			}
		}
	}
}
