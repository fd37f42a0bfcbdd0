using Newtonsoft.Json;

/// <summary>
/// Whether an enemy unit (battle id and character id) was captured at the end of a battle.
/// </summary>
public class BattleCapture
{
	[JsonProperty("id")]
	public int Id;

	[JsonProperty("charId")]
	public int CharId;

	[JsonProperty("captured")]
	public bool Captured;
}
