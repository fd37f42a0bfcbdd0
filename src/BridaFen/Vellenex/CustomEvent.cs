 /*
  * Holds one custom event type and turns it into a one-field JSON object keyed event_type, built
  * by hand with a StringBuilder.
  */
 using System.Text;
using BridaFen.Vellenex.Watcher;

namespace BridaFen.Vellenex {
	public struct CustomEvent {

		public CustomEventType 						EventType;

		public CustomEvent(CustomEventType type) {
			EventType = type;
		}

		// {
		// 		"event_type": "custom_raw"
		// }

		public override string ToString(){

			StringBuilder data = new StringBuilder();
			data.Append("{");
			// The enum is appended by its member name, so renaming a member changes the emitted
			// text.
			data.Append("\"event_type\": ");	data.Append("\"");	data.Append(EventType);	data.Append("\"");	
			data.Append("}");

			return data.ToString();
		}

	}

}
