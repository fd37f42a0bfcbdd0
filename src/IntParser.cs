using System.Text.RegularExpressions;

/// <summary>
/// Finds the number in an object's name (slot "Slot3" gives "3"); a name without digits gives a
/// failed match whose value is empty.
/// </summary>
public static class IntParser
{
	private static readonly Regex number = new Regex(@"\d+");

	public static Match Match(string text)
	{
		return number.Match(text);
	}
}
