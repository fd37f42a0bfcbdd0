/*
 * Watches a UI InputField and forwards its text to subscribers as UnityUI events. It raises
 * OnValueChanged for each edit and OnEndEdit when editing finishes, and both carry the full
 * current text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BridaFen.Vellenex.Watcher.UUI
{
	public class InputFieldWatcher : UIBehaviourWatcher<InputField>
	{
		protected override void Awake () {
			base.Awake();
			uibehaviour.onEndEdit.AddListener(OnEndEdit);
			uibehaviour.onValueChange.AddListener(OnValueChange);
		}
		
		private void OnValueChange (string value) {
			WatcherEvent wevent = GetUnityUIEventObject(UnityUIEventType.OnValueChanged, value);
			RaiseEvent(wevent);
		}
		
		private void OnEndEdit (string value) {
			WatcherEvent wevent = GetUnityUIEventObject(UnityUIEventType.OnEndEdit, value);
			RaiseEvent(wevent);
		}
    
		public override string ComponentName {
			get {
				return "UnityEngine.UI.InputField"; 
			}
		}

		public override bool isComponentInteractable {
			get {
				return uibehaviour.interactable;
			}
		}
		
		/// <summary>
		/// Requires both the watcher to be enabled and the base's _isInteractable, while
		/// isComponentInteractable reads the field's own flag.
		/// </summary>
		public override bool IsInteractable {
			get {
				return isEnabled && _isInteractable;
			}
		}
	}
}
