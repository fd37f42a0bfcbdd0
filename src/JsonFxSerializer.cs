/*
 * Adapts the JsonFx reader and writer to IJsonSerialization; FromJson yields null when the parsed
 * value is not a T, because it casts with as.
 */
#region

using System.Text;
using Pathfinding.Serialization.JsonFx;

#endregion

public class JsonFxSerializer : IJsonSerialization
{
    public T FromJson<T>(string json) where T : class
    {
        var reader = new JsonReader(json);

        return reader.Read(typeof (T), false) as T;
    }

    public string ToJson(object data)
    {
        var sb = new StringBuilder();
        var writer = new JsonWriter(sb);

        writer.Write(data);

        return sb.ToString();
    }
}
