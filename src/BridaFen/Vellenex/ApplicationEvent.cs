/*
 * Holds one application event type and writes it out as a one-field JSON object keyed
 * application_event.
 */
using System.Text;

namespace BridaFen.Vellenex {
	public class ApplicationEvent {

		public	ApplicationEventType				EventType;

		public ApplicationEvent() {
			
		}

		// {
		// 		"application_event": "focus_lost"
		// }

		public override string ToString(){

			StringBuilder data = new StringBuilder();
			data.Append("{");
			// The enum is appended by its member name, not its number, so that name is the text
			// sent out.
			data.Append("\"application_event\": ");	data.Append("\"");	data.Append(EventType);	data.Append("\"");	
			data.Append("}");

			return data.ToString();
		}

	}

}
