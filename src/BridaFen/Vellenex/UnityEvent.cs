namespace BridaFen.Vellenex {

	/// <summary>
	/// when unity loads something else like another scene
	/// We cannot use the Monobehavior method, 
	/// so use the delegates => use struct.
	/// </summary>
	public struct UnityEvent {

		public UnityEventType 						EventType;

		public UnityEvent(UnityEventType type) {
			EventType = type;
		}

		public override string ToString(){

			System.Text.StringBuilder data = new System.Text.StringBuilder();
			data.Append("{");
			data.Append("\"event_type\": ");	data.Append("\"");	data.Append(EventType);	data.Append("\"");	
			data.Append("}");

			return data.ToString();
		}
	}

}
