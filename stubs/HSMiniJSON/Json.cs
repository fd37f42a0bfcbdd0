// Stand-in for Helpshift's copy of MiniJSON (HSMiniJSON.Json): JSON text to and from plain values.
// Objects become Dictionary<string, object>, arrays List<object>, integers long, other numbers double.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HSMiniJSON
{
	public static class Json
	{
		/// <summary>The value of the JSON text, or null when the text is not valid JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
				{
					return Plain(JToken.ReadFrom(reader));
				}
			}
			catch (JsonReaderException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj, Formatting.None);
		}

		static object Plain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Array:
					return token.Select(Plain).ToList();
				case JTokenType.Object:
					var dict = new Dictionary<string, object>();
					foreach (var p in ((JObject)token).Properties())
					{
						dict[p.Name] = Plain(p.Value);
					}
					return dict;
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				case JTokenType.Integer:
					var n = ((JValue)token).Value;
					return n is long ? n : (object)System.Convert.ToDouble(n);
				case JTokenType.Float:
					return System.Convert.ToDouble(((JValue)token).Value);
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
