using Newtonsoft.Json;

/// <summary>
/// Effects applied after a battle turn to one unit, found by team and slot index (current version
/// of BattleScene.BattlePostBattleEffect).
/// </summary>
public class BattlePostBattleEffect
{
	[JsonProperty("target")]
	public string target;

	[JsonProperty("index")]
	public int index;

	[JsonProperty("effects")]
	public BattleActionEffect[] effects;
}
