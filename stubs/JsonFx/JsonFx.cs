// Stand-in for JsonFx as forked into the Pathfinding namespace (Pathfinding.Serialization.JsonFx): JsonReader,
// JsonWriter, JsonReaderSettings, the JsonName attribute and the data-reader interfaces that the in-tree
// DataReaderProvider builds on. Reading and writing are done by Newtonsoft.Json with JsonFx's rules:
// [JsonName] sets a member's key, properties are written only when they have a setter, enums are written
// by name, and a value read into an untyped (object) slot becomes Dictionary<string, object>, object[],
// string, bool, int/long or double.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Pathfinding.Serialization.JsonFx
{
	/// <summary>Sets the JSON key of a field or property.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Enum, AllowMultiple = false)]
	public class JsonNameAttribute : Attribute
	{
		public JsonNameAttribute()
		{
		}

		public JsonNameAttribute(string jsonName)
		{
			Name = jsonName;
		}

		public string Name { get; set; }
	}

	public class JsonReaderSettings
	{
		internal readonly List<Newtonsoft.Json.JsonConverter> Converters = new List<Newtonsoft.Json.JsonConverter>();

		/// <summary>Adds a converter used when reading (here a Newtonsoft converter, as the callers pass).</summary>
		public void AddTypeConverter(Newtonsoft.Json.JsonConverter converter)
		{
			if (converter != null)
			{
				Converters.Add(converter);
			}
		}
	}

	public class JsonReader
	{
		readonly string input;
		readonly JsonReaderSettings settings;

		public JsonReader(string input) : this(input, new JsonReaderSettings())
		{
		}

		public JsonReader(string input, JsonReaderSettings settings)
		{
			this.input = input;
			this.settings = settings ?? new JsonReaderSettings();
		}

		/// <summary>Reads the input as a value of type expectedType (null for an empty input).</summary>
		public object Read(Type expectedType, bool isImmutableType)
		{
			if (string.IsNullOrWhiteSpace(input))
			{
				return null;
			}
			var serializer = JsonFxRules.Serializer(settings.Converters);
			using (var reader = new JsonTextReader(new System.IO.StringReader(input)))
			{
				return serializer.Deserialize(reader, expectedType ?? typeof(object));
			}
		}

		public static T Deserialize<T>(string value)
		{
			var result = new JsonReader(value).Read(typeof(T), false);
			return result == null ? default(T) : (T)result;
		}
	}

	public class JsonWriter
	{
		readonly StringBuilder output;

		public JsonWriter(StringBuilder output)
		{
			this.output = output;
		}

		public void Write(object value)
		{
			var serializer = JsonFxRules.Serializer(null);
			using (var writer = new System.IO.StringWriter(output))
			{
				serializer.Serialize(writer, value);
			}
		}

		public static string Serialize(object value)
		{
			var sb = new StringBuilder();
			new JsonWriter(sb).Write(value);
			return sb.ToString();
		}
	}

	/// <summary>A reader for one media type.</summary>
	public interface IDataReader
	{
		string ContentType { get; }
	}

	public interface IDataReaderProvider
	{
		IDataReader Find(string contentTypeHeader);
	}

	public class DataWriterProvider
	{
		/// <summary>The media type of a Content-Type header, without its parameters ("text/json; charset=utf-8" → "text/json").</summary>
		public static string ParseMediaType(string type)
		{
			if (string.IsNullOrEmpty(type))
			{
				return string.Empty;
			}
			int semicolon = type.IndexOf(';');
			return (semicolon < 0 ? type : type.Substring(0, semicolon)).Trim();
		}
	}

	/// <summary>JsonFx's naming and member rules, as a Newtonsoft serializer.</summary>
	static class JsonFxRules
	{
		static readonly IContractResolver resolver = new Resolver();

		internal static JsonSerializer Serializer(IEnumerable<Newtonsoft.Json.JsonConverter> extra)
		{
			var serializer = new JsonSerializer
			{
				ContractResolver = resolver,
				Formatting = Formatting.None,
				ReferenceLoopHandling = ReferenceLoopHandling.Error,
				DateParseHandling = DateParseHandling.None,
			};
			if (extra != null)
			{
				foreach (var c in extra)
				{
					serializer.Converters.Add(c);
				}
			}
			serializer.Converters.Add(new StringEnumConverter());
			serializer.Converters.Add(new UntypedConverter());
			return serializer;
		}

		class Resolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var property = base.CreateProperty(member, memberSerialization);
				var name = member.GetCustomAttribute<JsonNameAttribute>(true);
				if (name != null && !string.IsNullOrEmpty(name.Name))
				{
					property.PropertyName = name.Name;
				}
				var info = member as PropertyInfo;
				if (info != null)
				{
					property.Writable = info.GetSetMethod(true) != null;
					if (!property.Writable)
					{
						property.ShouldSerialize = _ => false;
					}
				}
				return property;
			}
		}

		/// <summary>Reads JSON into plain values where the declared type is object.</summary>
		class UntypedConverter : Newtonsoft.Json.JsonConverter
		{
			public override bool CanWrite
			{
				get { return false; }
			}

			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(object);
			}

			public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				return Plain(JToken.Load(reader));
			}

			public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}

			static object Plain(JToken token)
			{
				switch (token.Type)
				{
					case JTokenType.Array:
						return token.Select(Plain).ToArray();
					case JTokenType.Object:
						return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
					case JTokenType.Null:
					case JTokenType.Undefined:
						return null;
					case JTokenType.Integer:
						var n = ((JValue)token).Value;
						if (n is long && (long)n >= int.MinValue && (long)n <= int.MaxValue)
						{
							return (int)(long)n;
						}
						return n;
					default:
						return ((JValue)token).Value;
				}
			}
		}
	}
}
