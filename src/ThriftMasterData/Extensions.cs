using System.Collections.Generic;

/// <summary>
/// Lookups on master data tables and model dictionaries that give a default instead of throwing
/// when the key is absent.
/// </summary>
public static class ThriftDictionaryExtensions
{
  public static V TryGetValue<K, V>(this Dictionary<K, V> dictionary, K key, V defaultValue)
  {
    V value;
    return dictionary.TryGetValue(key, out value) ? value : defaultValue;
  }

  public static V TryGetValue<K, V>(this Dictionary<K, V> dictionary, K key)
  {
    return dictionary.TryGetValue(key, defaultValue: default(V));
  }
}

namespace ThriftMasterData.Extensions
{
}
