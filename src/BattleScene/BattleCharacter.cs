/*
 * A battle character, filled from JSON, that raises PropertyChanged when its current HP, skill
 * cooldown or buff list changes so bound views can redraw. Its affinity falls back to the
 * master-data Character record, which is looked up from characterId on first use and cached.
 * Server updates arrive as BattleCharacterUpdate objects, and UpdateCoolDown and UpdateBattleBuffs
 * copy only those parts in. A unit can be attached and read back, and a skill cooldown that
 * changes to zero also reports a "Skill Ready" tutorial condition.
 */
using Pathfinding.Serialization.JsonFx;
using BridaFen.Supernova.Client;
using System.Collections.Generic;
using ThriftMasterData;
using System.Text;
using System.ComponentModel;
using UnityEngine;

namespace BattleScene {
	public class BattleCharacter : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets or sets the unique ID, because uuid is not unique.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		[JsonName("id")]
		public int id { get; set; }
	
		[JsonName("charId")]
		public int characterId { get; set; }
		
		[JsonName("uuid")]
		public string uuid { get; set; }
		
		private int hpCurrent = 0;
		[JsonName("curHP")]
		public int HPCurrent {
			get { return hpCurrent; }
			set {
				// Equal values raise no event, so repeated server values cause no redraw.
				if (hpCurrent != value) {
					hpCurrent = value;
					SendPropertyChanged("HPCurrent");
				}
			}
		}
		
		[JsonName("hp")]
		public int hpMax { get; set; }
		
		[JsonName("atk")]
		public int attack { get; set; }
		
		[JsonName("def")]
		public int defense { get; set; }
		
		[JsonName("wis")]
		public int wisdom { get; set; }

		private int skillCooldown = 0;
		[JsonName("cooldn")]
		public int SkillCooldown
		{
			get { return skillCooldown; }
			set {
                if (skillCooldown != value) {
                    skillCooldown = value;
                    // Fires each time the cooldown changes to zero, but not again on later updates
                    // that keep it at zero, because the equality check above skips them.
                    if (skillCooldown == 0)
                    {
                        TutorialController.Instance.AddCondition("Skill Ready");
                    }
                    SendPropertyChanged("SkillCooldown");
                }
            }
		}

		public List<BattleBuff> battleBuffs = new List<BattleBuff>();

		public event PropertyChangedEventHandler PropertyChanged;

		private Const.Affinity _affinity = Const.Affinity.None;
		public Const.Affinity affinity
		{
			get {
				// _affinity starts as None, so this returns the master-data affinity cast to
				// Const.Affinity unless _affinity holds another value.
				if (_affinity != Const.Affinity.None)
				{
					return _affinity;
				}
				else
				{
					return (Const.Affinity)Character.Affinity;
				}
			}
		}
		
		private ThriftMasterData.Character _character = null;
		public ThriftMasterData.Character Character
		{
			get {
				// Cached after the first lookup; a later change of characterId does not refresh
				// it.
				if (_character == null)
				{
					_character = ModelManager.Instance.Get<MasterData>().Character[characterId];
				}
				return _character;
			}
		}

		private BattleUnit unitAssignedTo = null;

		public bool IsDead()
		{
			return hpCurrent <= 0;
		}

		public float GetHpPercentage()
		{
			// Example: 30 of 120 HP gives 0.25. With hpMax 0, float division yields infinity or
			// NaN instead of throwing.
			return (float)hpCurrent / (float)hpMax;
		}

		public override string ToString() {
			StringBuilder s = new StringBuilder("BattleCharacter(");
			s.Append("Id: "); s.Append(id);
			s.Append(",UUID: "); s.Append(uuid);
			s.Append(",Affinity: "); s.Append(affinity);
			s.Append(",Current HP: "); s.Append(hpCurrent);
			s.Append(",Max HP: "); s.Append(hpMax);
			s.Append(",Attack: "); s.Append(attack);
			s.Append(",Defense: "); s.Append(defense);
			s.Append(",Wisdom: "); s.Append(wisdom);
			s.Append(",Skill cooldown: "); s.Append(skillCooldown);
			s.Append(")");
			return s.ToString();
		}
		
		/// <summary>
		/// Sets the unit assigned to.
		/// </summary>
		/// <param name='unit'>
		/// Unit.
		/// </param>
		public void SetUnitAssignedTo(BattleUnit unit)
		{
			this.unitAssignedTo = unit;
		}
		
		/// <summary>
		/// Gets the unit assigned to.
		/// </summary>
		/// <returns>
		/// The unit assigned to.
		/// </returns>
		public BattleUnit GetUnitAssignedTo()
		{
			return unitAssignedTo;
		}

		public void UpdateCoolDown(BattleCharacterUpdate update) {
			if (update != null) {
				this.SkillCooldown = update.skillCooldown;
			}
		}

		/// <summary>
		/// Replaces the list reference with the update's instead of merging it, and sends "Buffs"
		/// even when the contents are the same.
		/// </summary>
		public void UpdateBattleBuffs(BattleCharacterUpdate update) {
			battleBuffs = update.battleBuffs;
			SendPropertyChanged("Buffs");
		}

		public void AddBattleBuff(BattleBuff buff) {
			battleBuffs.Add(buff);
			SendPropertyChanged("Buffs");
		}

		public bool HasBuffs()
		{
			return battleBuffs.Count > 0;
		}
		
		private void SendPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
