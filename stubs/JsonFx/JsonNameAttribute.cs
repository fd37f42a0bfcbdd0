// Stand-in for the JsonFx library (Pathfinding.Serialization.JsonFx fork): the [JsonName] attribute only.
using System;

namespace Pathfinding.Serialization.JsonFx
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Enum, AllowMultiple = false)]
	public class JsonNameAttribute : Attribute
	{
		public JsonNameAttribute(string jsonName)
		{
			Name = jsonName;
		}

		public string Name { get; set; }
	}
}
