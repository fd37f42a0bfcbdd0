/// <summary>
/// Defines an interface for json serialization
/// </summary>
public interface IJsonSerialization
{
    /// <summary>
    /// The class constraint lets implementations return null for input that cannot be parsed.
    /// </summary>
    T FromJson<T>(string json) where T : class;
    string ToJson(object data);
}
