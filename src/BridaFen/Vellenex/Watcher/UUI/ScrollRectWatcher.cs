/*
 * Watches a UI ScrollRect and raises OnValueChanged with the content's screen position when it
 * scrolls. Every event built here also carries a small JSON object with the scroll axes and that
 * position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace BridaFen.Vellenex.Watcher.UUI
{
	public class ScrollRectWatcher : UIBehaviourWatcher<ScrollRect>
	{
		private StringBuilder infoBuilder = new StringBuilder();

		protected override void Awake () {
			base.Awake();
			uibehaviour.onValueChanged.AddListener(OnValueChanged);
		}
		
		private void OnValueChanged (Vector2 value) {
			// The normalized scroll value is ignored; the payload is the content transform's
			// screen point, and its y is not mirrored the way ScreenPosition mirrors it.
			WatcherEvent wevent = GetUnityUIEventObject(UnityUIEventType.OnValueChanged, 
				GetRelativeScreenPosition(uibehaviour.content.transform));
			RaiseEvent(wevent);
		}
    
		public override string ComponentName {
			get {
				return "UnityEngine.UI.ScrollRect"; 
			}
		}

		public override bool isComponentInteractable {
			get {
				return true;
			}
		}
		
		protected override WatcherEvent GetEventObject () {
			WatcherEvent wevent = base.GetEventObject();

			// The builder is shared, so it is emptied before each event. ToLower turns True into
			// true and InvariantCulture keeps a dot as the decimal mark, giving e.g.
			// {"horizontal": false, "vertical": true, "x": 160, "y": 412.5}.
			infoBuilder.Remove(0, infoBuilder.Length);

			Vector2 vpos = GetRelativeScreenPosition(uibehaviour.content.transform);

			infoBuilder.Append("{");
			infoBuilder.Append("\"horizontal\": ");
			infoBuilder.Append(uibehaviour.horizontal.ToString().ToLower());
			infoBuilder.Append(", ");
			infoBuilder.Append("\"vertical\": ");
			infoBuilder.Append(uibehaviour.vertical.ToString().ToLower());
			infoBuilder.Append(", ");
			infoBuilder.Append("\"x\": ");
			infoBuilder.Append(vpos.x.ToString(System.Globalization.CultureInfo.InvariantCulture));
			infoBuilder.Append(", ");
			infoBuilder.Append("\"y\": ");
			infoBuilder.Append(vpos.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
			infoBuilder.Append("}");
			
			wevent.AdditionalInformation = infoBuilder.ToString();
			
			return wevent;
		}
	}
}
