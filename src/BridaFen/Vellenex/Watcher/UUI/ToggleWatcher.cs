/*
 * Watches a UI Toggle and raises a UnityUI OnValueChanged event with the new bool on each switch.
 * isComponentInteractable reads the toggle's own flag, and IsInteractable needs the watcher
 * enabled and the base's _isInteractable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BridaFen.Vellenex.Watcher.UUI
{
	public class ToggleWatcher : UIBehaviourWatcher<Toggle>
	{
		protected override void Awake () {
			base.Awake();
			uibehaviour.onValueChanged.AddListener(onValueChanged);
		}
		
		private void onValueChanged (bool value) {	
			WatcherEvent wevent = GetUnityUIEventObject(UnityUIEventType.OnValueChanged, value);
			RaiseEvent(wevent);
		}
    
		public override string ComponentName {
			get {
				return "UnityEngine.UI.Toggle"; 
			}
		}

		public override bool isComponentInteractable {
			get {
				return uibehaviour.interactable;
			}
		}
		
		public override bool IsInteractable {
			get {
				return isEnabled && _isInteractable;
			}
		}
	}
}
