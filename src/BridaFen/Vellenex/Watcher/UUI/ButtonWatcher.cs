/*
 * Watches a UI Button and forwards each click as a UnityUI OnClick event. isComponentInteractable
 * exposes the Button's own flag, and IsInteractable needs both the watcher enabled and the base's
 * _isInteractable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BridaFen.Vellenex.Watcher.UUI
{
	public class ButtonWatcher : UIBehaviourWatcher<Button>
	{
		protected override void Awake () {
			base.Awake();
			uibehaviour.onClick.AddListener(OnClick);
		}
		
		private void OnClick () {
			WatcherEvent wevent = GetUnityUIEventObject(UnityUIEventType.OnClick);
			RaiseEvent(wevent);
		}

		public override string ComponentName {
			get {
				return "UnityEngine.UI.Button"; 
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
