/*
 * A snapshot of one watcher's identity, interactability and screen geometry, copied from the
 * watcher when the event is built, plus an event type and two optional payloads. Because these
 * values are copied, later changes on the watcher do not appear in an existing event. Source keeps
 * the live reference, which TheAllSeenEye uses to remove the watcher on a Destroy event. ToString
 * builds the JSON text by hand, and that text is what the writers output.
 */
using BridaFen.Vellenex.Watcher;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace BridaFen.Vellenex {

	public class WatcherEvent {

		public IWatcher								Source;
		public string 								ID;
		public string 								Name;
		public string 								Path;
		public string								ComponentName;
		public bool									Interactable;
		public WatcherEventType						EventType;
		public Vector2								ScreenPosition;
		public Vector2								ScreenSize;
		public Rect									ScreenRect;
		public Rect									VisibleScreenRect;
		public object								AdditionalInformation;
		public object								Content;

		/// <summary>
		/// This overload leaves EventType at its enum default, so a caller sets it afterwards to
		/// report any other type.
		/// </summary>
		public WatcherEvent(IWatcher src) {

			Source			= src;
			ID 				= src.ID;
			Name 			= src.NameTag;
			Path 			= src.Path;
			ComponentName	= src.ComponentName;
			Interactable	= src.IsInteractable;
			ScreenPosition 	= src.ScreenPosition; 
			ScreenSize 		= src.ScreenSize;
			ScreenRect 		= src.ScreenRect;
			VisibleScreenRect = src.VisibleRect;
			Content			= null;
		}

		public WatcherEvent(WatcherEventType type, IWatcher src) {

			EventType		= type;
			Source 			= src;
			ID 				= src.ID;
			Name 			= src.NameTag;
			Path 			= src.Path;
			ComponentName	= src.ComponentName;
			Interactable	= src.IsInteractable;
			ScreenPosition 	= src.ScreenPosition; 
			ScreenSize 		= src.ScreenSize;
			ScreenRect 		= src.ScreenRect;
			VisibleScreenRect = src.VisibleRect;
			Content			= null;
		}

		public override string ToString(){

			StringBuilder data = new StringBuilder();

			data.Append("{");

			data.Append("\"id\": "); 		data.Append("\""); 	data.Append(ID); 	data.Append("\", ");
			data.Append("\"name\": "); 		data.Append("\""); 	data.Append(Name); 	data.Append("\", ");
			data.Append("\"path\": "); 		data.Append("\""); 	data.Append(Path); 	data.Append("\", ");
			data.Append("\"class\": "); 	data.Append("\""); 	data.Append(ComponentName); 	data.Append("\", ");
			// Boolean.ToString gives True or False, so it is lowered to the JSON literals true and
			// false.
			data.Append("\"interactable\": "); data.Append(Interactable.ToString().ToLower()); 	data.Append(", ");
			// EventType is written by its enum member name, followed by a comma because the rect
			// always comes next.
			data.Append("\"event_type\": ");	data.Append("\"");	data.Append(EventType);	data.Append("\", ");

			// append information field { rect: x, y, width, height }
			data.Append("\"rect\": ");
			// A rect at (10, 20) sized 100 by 50 comes out as { "x": 10,  "y": 20,  "width": 100,
			// "height": 50}.
			data.Append("{");
				// The numbers use the invariant culture, the same as in UnityUIEvent.
				data.Append(" \"x\": ");			data.Append(ScreenRect.x.ToString(CultureInfo.InvariantCulture));			data.Append(", ");
				data.Append(" \"y\": "); 			data.Append(ScreenRect.y.ToString(CultureInfo.InvariantCulture));			data.Append(", ");
				data.Append(" \"width\": ");		data.Append(ScreenRect.width.ToString(CultureInfo.InvariantCulture));		data.Append(", ");
				data.Append(" \"height\": ");		data.Append(ScreenRect.height.ToString(CultureInfo.InvariantCulture));
			data.Append("}");
			data.Append(", ");

			// visible rect  { x, y, width, height }
			data.Append("\"visible_rect\": ");
			// visible_rect ends the fixed fields with no trailing comma, so each optional field
			// below writes its own leading comma.
			data.Append("{");
				data.Append(" \"x\": ");			data.Append(VisibleScreenRect.x.ToString(CultureInfo.InvariantCulture));		data.Append(", ");
				data.Append(" \"y\": "); 			data.Append(VisibleScreenRect.y.ToString(CultureInfo.InvariantCulture));		data.Append(", ");
				data.Append(" \"width\": ");		data.Append(VisibleScreenRect.width.ToString(CultureInfo.InvariantCulture));	data.Append(", ");
				data.Append(" \"height\": ");		data.Append(VisibleScreenRect.height.ToString(CultureInfo.InvariantCulture));
			data.Append("}");

			if (AdditionalInformation != null) {
				data.Append(", ");
				// The info payload goes in unquoted through its own ToString, so it has to render
				// as a JSON value by itself, such as an object string like the one
				// UnityUIEvent.ToString builds.
				data.Append("\"info\": ");	data.Append(AdditionalInformation);
			}

			if (Content != null) {
				data.Append(", ");
				// Content is appended the same way, unquoted through its ToString, and is left out
				// while it is null, which both constructors set.
				data.Append("\"content\": ");	data.Append(Content);
			}


			data.Append("}");

			return data.ToString();
		}

	}
}
