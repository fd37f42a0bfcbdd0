/*
 * Watches a UI Slider and raises a UnityUI OnValueChanged event with the new float on each change.
 * isComponentInteractable reads the slider's own flag, and IsInteractable needs the watcher
 * enabled and the base's _isInteractable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BridaFen.Vellenex.Watcher.UUI
{
	public class SliderWatcher : UIBehaviourWatcher<Slider>
	{
		protected override void Awake () {
			base.Awake();
			uibehaviour.onValueChanged.AddListener(OnValueChanged);
		}
		
		private void OnValueChanged (float value) {
			WatcherEvent wevent = GetUnityUIEventObject(UnityUIEventType.OnValueChanged, value);
			RaiseEvent(wevent);
		}
    
		public override string ComponentName {
			get {
				return "UnityEngine.UI.Slider"; 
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
