using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using BattleBuff = BattleScene.BattleBuff;

/// <summary>
/// What one action did to one target (current version of BattleScene.BattleActionEffect).
/// </summary>
public class BattleActionEffect
{
	[JsonProperty("target")]
	public string target;

	[JsonProperty("index")]
	public int targetDeckIndex;

	[JsonProperty("effectIndex")]
	public int effectIndex;

	[JsonProperty("success")]
	public bool success = true;

	[JsonProperty("damage")]
	public int damage;

	[JsonProperty("advantage")]
	public string advantage;

	[JsonProperty("skipAnimation")]
	public bool skipAnimation;

	[JsonProperty("evaded")]
	public bool evaded;

	[JsonProperty("immune")]
	public bool immune;

	[JsonProperty("cooldnDelta")]
	public int cooldnDelta;

	[JsonProperty("buff")]
	public BattleBuff newBuff;

	/// <summary>
	/// The target's whole buff list after the effect, when the effect changed it.
	/// </summary>
	[JsonProperty("battleBuffs")]
	public List<BattleBuff> battleBuffs;

	/// <summary>
	/// Buff effects of a post-battle effect, keyed by buff effect id as a string.
	/// </summary>
	[JsonProperty("buffEffect")]
	public Dictionary<string, float> buffPostEffect = new Dictionary<string, float>();

	[JsonProperty("hp")]
	public HpChange hpChange;

	/// <summary>
	/// Buff ids this effect gives that the target is immune to; they are not applied.
	/// </summary>
	[JsonIgnore]
	public List<int> InvalidBuffs = new List<int>();

	public int InvalidBuffsCount {
		get { return InvalidBuffs.Count; }
	}

	/// <summary>
	/// A buff given here is invalid when a post-battle effect on the same target marks the target
	/// immune and names the buff's effect.
	/// </summary>
	public void SetInvalidBuffs(BattlePostBattleEffect[] postBattleEffects)
	{
		InvalidBuffs.Clear();
		if (postBattleEffects == null) {
			return;
		}
		foreach (var given in GivenBuffs()) {
			foreach (var post in postBattleEffects) {
				if (post.target != target || post.index != targetDeckIndex || post.effects == null) {
					continue;
				}
				foreach (var e in post.effects) {
					if (e.immune && e.newBuff != null && e.newBuff.buffId == given.buffId && !InvalidBuffs.Contains(given.buffId)) {
						InvalidBuffs.Add(given.buffId);
					}
				}
			}
		}
	}

	private List<BattleBuff> GivenBuffs()
	{
		var list = new List<BattleBuff>();
		if (newBuff != null) {
			list.Add(newBuff);
		}
		if (battleBuffs != null) {
			list.AddRange(battleBuffs);
		}
		return list;
	}

	public override string ToString()
	{
		StringBuilder s = new StringBuilder("BattleActionEffect(");
		s.Append("Target: ");
		s.Append(target);
		s.Append(" Damage: ");
		s.Append(damage);
		s.Append(")");
		return s.ToString();
	}
}
