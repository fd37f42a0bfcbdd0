/// <summary>
/// Parsing helpers on strings (the keys of server maps, label texts).
/// </summary>
public static class StringExtensions
{
	/// <summary>The whole number the string holds, or 0 when it holds none.</summary>
	public static int ParseInt(this string str)
	{
		int value;
		return int.TryParse(str, out value) ? value : 0;
	}
}
