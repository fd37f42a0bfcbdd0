/*
 * A UI event with an optional typed value. Each constructor fixes ValueType from its argument
 * type, so ValueType matches what Value holds, and the switch below can cast Value on that basis.
 * ToString writes a JSON object with event_type and, unless ValueType is Void, adds value_type and
 * a value formatted by type.
 */
using System.Globalization;
using System.Text;
using UnityEngine;

namespace BridaFen.Vellenex {

	public struct UnityUIEvent {

		public UnityUIEventType 					EventType;
		public UnityUIEventValueType				ValueType;
		public object								Value;

		public UnityUIEvent(UnityUIEventType type) {

			EventType 		= type;
			ValueType		= UnityUIEventValueType.Void;
			Value 			= null;
		}

		public UnityUIEvent(UnityUIEventType type, bool val) {

			EventType 		= type;
			ValueType		= UnityUIEventValueType.Boolean;
			Value 			= val;
		}

		public UnityUIEvent(UnityUIEventType type, float val) {

			EventType 		= type;
			ValueType		= UnityUIEventValueType.Float;
			Value 			= val;
		}

		public UnityUIEvent(UnityUIEventType type, Vector2 val) {

			EventType 		= type;
			ValueType		= UnityUIEventValueType.Vector2;
			Value 			= val;
		}

		public UnityUIEvent(UnityUIEventType type, string val) {

			EventType 		= type;
			ValueType		= UnityUIEventValueType.String;
			Value 			= val;
		}

		// {
		// 		"event_type": "button_click"
		// }

		// {
		// 		"event_type": "input_field_value_changed"
		// 		// -- additional fields
		// 		"value_type": "string"
		// 		"value": "textModifiedted"
		// }


		public override string ToString(){

			StringBuilder data = new StringBuilder();

			data.Append("{");

			data.Append("\"event_type\": ");	data.Append("\"");	data.Append(EventType);	data.Append("\"");	

			if (ValueType != UnityUIEventValueType.Void) {

				data.Append(", ");
				// The value type goes in by enum name, and the comma after it is written here, so
				// the value follows directly.
				data.Append("\"value_type\": ");	data.Append("\"");		data.Append(ValueType);		data.Append("\", ");
				data.Append("\"value\": ");
				switch(ValueType){
				case UnityUIEventValueType.Boolean:
					// Boolean.ToString gives True or False; lowering it yields JSON's true and
					// false.
					data.Append(Value.ToString().ToLower());
					break;
				case UnityUIEventValueType.Float:
					// The float uses the invariant culture, so 1.5 always comes out as 1.5.
					data.Append(((float)Value).ToString(CultureInfo.InvariantCulture));
					break;
				case UnityUIEventValueType.String:
					// The string is wrapped in quotes and escaped.
					data.Append(Newtonsoft.Json.JsonConvert.ToString(Value as string));
					break;
				case UnityUIEventValueType.Vector2:
					Vector2 val = (Vector2)Value;
					// For example, a Vector2 of (1.5, -2) becomes { "x": 1.5, "y": -2}, with both
					// numbers in the invariant culture.
					data.Append("{ \"x\": "); data.Append(val.x.ToString(CultureInfo.InvariantCulture)); data.Append(", \"y\": "); data.Append(val.y.ToString(CultureInfo.InvariantCulture)); data.Append("}");
					break;
				}
			}

			data.Append("}");

			return data.ToString();
		}

	}

}
