using ThriftMasterData;

public static partial class BBUtils
{
	/// <summary>
	/// The master data's key-value setting with this key (an address the more menu opens), or null
	/// when there is none.
	/// </summary>
	public static string GetKeyValue(string key)
	{
		return KeyValue.GetValue(key);
	}
}
