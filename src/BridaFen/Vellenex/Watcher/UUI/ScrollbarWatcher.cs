/*
 * Watches a UI Scrollbar and raises OnValueChanged with the new float when its value changes.
 * Every event built here carries the bar's direction as JSON.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace BridaFen.Vellenex.Watcher.UUI
{
	public class ScrollbarWatcher : UIBehaviourWatcher<Scrollbar>
	{
		private StringBuilder infoBuilder = new StringBuilder();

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
				return "UnityEngine.UI.Scrollbar"; 
			}
		}

		public override bool isComponentInteractable {
			get {
				return uibehaviour.interactable;
			}
		}
		
		/// <summary>
		/// Interactable only while the watcher is enabled and the base's _isInteractable holds;
		/// isComponentInteractable reads the bar's own flag instead.
		/// </summary>
		public override bool IsInteractable {
			get {
				return isEnabled && _isInteractable;
			}
		}
		
		protected override WatcherEvent GetEventObject () {
			WatcherEvent wevent = base.GetEventObject();
			
			// The shared builder is emptied first, and the enum's name is written in quotes,
			// giving e.g. {"direction": "BottomToTop"}.
			infoBuilder.Remove(0, infoBuilder.Length);
			
			infoBuilder.Append("{");
			infoBuilder.Append("\"direction\": ");
			infoBuilder.Append("\"");
			infoBuilder.Append(uibehaviour.direction);
			infoBuilder.Append("\"");
			infoBuilder.Append("}");
			
			wevent.AdditionalInformation = infoBuilder.ToString();
			
			return wevent;
		}
	}
}
