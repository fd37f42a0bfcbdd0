/*
 * Holds one battle character's ids, stats, current HP, skill cooldown and buff list, filled from
 * JSON by the Json.NET attributes, and reports changes through INotifyPropertyChanged. HPCurrent
 * and SkillCooldown raise their events only when the value actually changes. Buff changes go
 * through UpdateBattleBuffs or AddBattleBuff, which raise "Buffs". SendPropertyChanged then clears
 * the effect cache, so GetCachedBuffEffects rebuilds it from master data on its next read, and
 * HasRage, IsSilenced and IsDisabled all read that cache. The character's master-data record is
 * loaded lazily, and the assigned unit and selector let a deselect on one side be passed to the
 * other.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using BattleBuff = BattleScene.BattleBuff;
using BridaFen.Common;
using Newtonsoft.Json;
using ThriftMasterData;

/// <summary>
/// One character in battle (current version of BattleScene.BattleCharacter, which the BattleScene
/// twins use). Raises PropertyChanged with the names HPCurrent, SkillCooldown and Buffs.
/// </summary>
public class BattleCharacter : INotifyPropertyChanged
{
	[JsonProperty("id")]
	public int id { get; set; }

	[JsonProperty("charId")]
	public int characterId { get; set; }

	[JsonProperty("uuid")]
	public string uuid { get; set; }

	private int hpCurrent = 0;
	[JsonProperty("curHP")]
	public int HPCurrent {
		get { return hpCurrent; }
		set {
			// Equal values are dropped, so assigning the same HP again raises no event.
			if (hpCurrent != value) {
				hpCurrent = value;
				SendPropertyChanged("HPCurrent");
			}
		}
	}

	[JsonProperty("hp")]
	public int hpMax { get; set; }

	[JsonProperty("atk")]
	public int attack { get; set; }

	[JsonProperty("def")]
	public int defense { get; set; }

	[JsonProperty("wis")]
	public int wisdom { get; set; }

	[JsonProperty("isRaidBoss")]
	public bool IsRaidBoss { get; set; }

	private int skillCooldown = 0;
	[JsonProperty("cooldn")]
	public int SkillCooldown {
		get { return skillCooldown; }
		set {
			if (skillCooldown != value) {
				// The field is set before the tutorial check and the event, so anything reading
				// SkillCooldown from those sees the new value.
				skillCooldown = value;
				// Each time the cooldown reaches 0, before the change event.
				if (skillCooldown == 0) {
					TutorialController.Instance.AddCondition("Skill Ready");
				}
				SendPropertyChanged("SkillCooldown");
			}
		}
	}

	/// <summary>
	/// Only UpdateBattleBuffs and AddBattleBuff clear cachedBuffEffects, so editing this public
	/// list directly leaves stale effects in the cache.
	/// </summary>
	[JsonProperty("battleBuffs")]
	public List<BattleBuff> battleBuffs = new List<BattleBuff>();

	public event PropertyChangedEventHandler PropertyChanged;

	private Const.Affinity _affinity = Const.Affinity.None;
	public Const.Affinity affinity {
		get {
			if (_affinity != Const.Affinity.None) {
				return _affinity;
			}
			// The fallback reads the master-data affinity, which loads Character on first use.
			return (Const.Affinity)Character.Affinity;
		}
	}

	private ThriftMasterData.Character _character = null;
	/// <summary>
	/// Looked up once by characterId and cached.
	/// </summary>
	public ThriftMasterData.Character Character {
		get {
			if (_character == null) {
				// Cached after the first read, so changing characterId later does not refresh this
				// record.
				_character = SuperNovaModelManager.Instance.Get<MasterData>().Character[characterId];
			}
			return _character;
		}
	}

	public BattleUnit UnitAssignedTo { get; private set; }
	public BattleCommanderSelector SelectorAssignedTo { get; private set; }

	public bool IsDead {
		// Zero or negative HP both count as dead.
		get { return hpCurrent <= 0; }
	}

	public float GetHpPercentage()
	{
		// For example, 30 of 120 gives 0.25; this is float division, so an hpMax of 0 yields
		// infinity or NaN rather than throwing.
		return (float)hpCurrent / (float)hpMax;
	}

	public float HpPercentage {
		get { return GetHpPercentage(); }
	}

	private Dictionary<int, BuffEffectWrapper> cachedBuffEffects = null;

	/// <summary>
	/// The effects of the buffs the character carries, by effect id, stackable ones added up;
	/// built again after the buffs change.
	/// </summary>
	public Dictionary<int, BuffEffectWrapper> GetCachedBuffEffects()
	{
		if (cachedBuffEffects == null) {
			var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
			var effects = new List<BuffEffectWrapper>();
			foreach (var buff in battleBuffs) {
				ThriftMasterData.BattleBuff masterBuff;
				// Buff ids with no master-data entry are skipped silently, and missing effect ids
				// are skipped the same way below.
				if (!masterData.BattleBuff.TryGetValue(buff.buffId, out masterBuff) || masterBuff == null) {
					continue;
				}
				foreach (var effectId in masterBuff.EffectIds) {
					BattleBuffEffect effect;
					if (masterData.BattleBuffEffect.TryGetValue(effectId, out effect) && effect != null) {
						// Each effect carries the value of the buff instance it came from.
						effects.Add(new BuffEffectWrapper(effect, buff.value, 0f));
					}
				}
			}
			cachedBuffEffects = BuffEffectWrapper.StackEffects(effects);
		}
		return cachedBuffEffects;
	}

	public bool HasRage {
		get { return BuffEffectWrapper.HasBuffEffect(GetCachedBuffEffects(), Const.RageEffectKey); }
	}

	public bool IsSilenced {
		get { return BuffEffectWrapper.HasBuffEffect(GetCachedBuffEffects(), Const.SilenceEffectKey); }
	}

	public bool IsDisabled {
		get { return BuffEffectWrapper.HasBuffEffect(GetCachedBuffEffects(), Const.DisableEffectKey); }
	}

	public void SetAssignedUnit(BattleUnit unit)
	{
		UnitAssignedTo = unit;
	}

	public void SetAssignedSelector(BattleCommanderSelector selector)
	{
		SelectorAssignedTo = selector;
	}

	/// <summary>
	/// A tap on the unit deselects its commander selector, and the reverse.
	/// </summary>
	public void TriggerUnitDeselect()
	{
		if (SelectorAssignedTo != null) {
			SelectorAssignedTo.OnUnitDeselect();
		}
	}

	public void TriggerSelectorDeselect()
	{
		if (UnitAssignedTo != null) {
			// A deselect from the selector side is passed to the unit as a click.
			UnitAssignedTo.OnClick();
		}
	}

	/// <summary>
	/// A null update is ignored.
	/// </summary>
	public void UpdateCoolDown(BattleCharacterUpdate update)
	{
		if (update != null) {
			// Assigning through the property raises the event and the tutorial condition at 0.
			SkillCooldown = update.skillCooldown;
		}
	}

	public void UpdateBattleBuffs(BattleCharacterUpdate update)
	{
		if (update != null) {
			// No invalidBuffs list is passed here, so every buff in the update is kept.
			UpdateBattleBuffs(update.battleBuffs);
		}
	}

	public void UpdateBattleBuffs(List<BattleBuff> buffs, List<int> invalidBuffs = null)
	{
		// Replaces the list instead of editing it: a null buffs gives an empty list, and a null
		// invalidBuffs keeps every buff.
		var kept = new List<BattleBuff>();
		if (buffs != null) {
			foreach (var buff in buffs) {
				if (invalidBuffs == null || !invalidBuffs.Contains(buff.buffId)) {
					kept.Add(buff);
				}
			}
		}
		battleBuffs = kept;
		SendPropertyChanged("Buffs");
	}

	/// <summary>
	/// A buff the target is immune to (listed in invalidBuffs) is not added.
	/// </summary>
	public void AddBattleBuff(BattleBuff buff, List<int> invalidBuffs = null)
	{
		if (invalidBuffs != null && invalidBuffs.Contains(buff.buffId)) {
			return;
		}
		// There is no duplicate check, so the same buff id can be added twice and both copies feed
		// into the effects.
		battleBuffs.Add(buff);
		SendPropertyChanged("Buffs");
	}

	public bool HasBuffs()
	{
		return battleBuffs.Count > 0;
	}

	public override string ToString()
	{
		StringBuilder s = new StringBuilder("BattleCharacter(");
		s.Append("Id: "); s.Append(id);
		s.Append(",UUID: "); s.Append(uuid);
		s.Append(",Current HP: "); s.Append(hpCurrent);
		s.Append(",Max HP: "); s.Append(hpMax);
		s.Append(",Skill cooldown: "); s.Append(skillCooldown);
		s.Append(")");
		return s.ToString();
	}

	private void SendPropertyChanged(string propertyName)
	{
		if (propertyName == "Buffs") {
			// The cache is cleared before the handlers run, so a handler that calls
			// GetCachedBuffEffects sees the new buffs.
			cachedBuffEffects = null;
		}
		// With no subscribers no event is raised, but the cache reset above has already happened.
		if (PropertyChanged != null) {
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
