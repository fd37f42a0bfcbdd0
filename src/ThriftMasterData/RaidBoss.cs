/*
 * Holds one raid boss's master-data record, moves it to and from a Thrift protocol, and turns its
 * reward ids and multipliers into a display list of rewards. Read walks incoming fields by numeric
 * id and skips unknown or mistyped ones. After the struct ends, it rejects the data unless all 36
 * expected fields arrived. Write emits the same ids in ascending order and closes with a field
 * stop, so its output is what Read expects. GetRewards combines the per-type reward ids with
 * GamerReward lookups and the event-point multipliers, and returns RaidBossGamerReward entries
 * sorted for display. ToString prints every property for logging.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftMasterData
{
	/// <summary>
	/// Marks the class for .NET runtime serialization, which is a separate path from the Thrift
	/// Read and Write pair below.
	/// </summary>
	[Serializable]
	public class RaidBoss : TBase
	{
		/// <summary>
		/// Item id given to the event-point entries that GetRewards builds itself. Those entries do
		/// not come from a GamerReward lookup.
		/// </summary>
		public const int epRewardId = -10;
		
		
		/// <summary>
		/// Leaves every property at its default, so Name, Description and ImmuneToCommanderEffects
		/// start out null. Read fills them from the wire, and Write needs ImmuneToCommanderEffects
		/// to be non-null before it is called.
		/// </summary>
		public RaidBoss() {
		}
		
		/// <summary>
		/// Assigns each of the 36 serialized properties in one call, in wire-id order. The Assist,
		/// Finisher, Social and Guild reward ids are taken as doubles, while the Mvp, Scout and
		/// JuniorMvp ids are ints, matching the wire types used in Read and Write.
		/// </summary>
		public RaidBoss(int id, string name, string description, int displayLevel, int escapeBattleTurns, double mvpMultiplier, double scoutMultiplier, double assistMultiplier, double finisherMultiplier, double socialMultiplier, double guildMultiplier, int mvpRewardId, int scoutRewardId, double assistRewardId, double finisherRewardId, double socialRewardId, double guildRewardId, int squadAmount, int hp, int rbAssetDefId, int battleBgImageId, int winEventPoints, int socialBonusUserCount, int primarySkillId, int primarySkillCooldown, bool passiveSkill, int passiveSkillId, int affinity, int race, int shareableCount, int timeLimitInMin, int guildBonusUserCount, int shareableBy, List<int> immuneToCommanderEffects, double juniorMvpMultiplier, int juniorMvpRewardId) : this() {
			this.Id = id;
			this.Name = name;
			this.Description = description;
			this.DisplayLevel = displayLevel;
			this.EscapeBattleTurns = escapeBattleTurns;
			this.MvpMultiplier = mvpMultiplier;
			this.ScoutMultiplier = scoutMultiplier;
			this.AssistMultiplier = assistMultiplier;
			this.FinisherMultiplier = finisherMultiplier;
			this.SocialMultiplier = socialMultiplier;
			this.GuildMultiplier = guildMultiplier;
			this.MvpRewardId = mvpRewardId;
			this.ScoutRewardId = scoutRewardId;
			this.AssistRewardId = assistRewardId;
			this.FinisherRewardId = finisherRewardId;
			this.SocialRewardId = socialRewardId;
			this.GuildRewardId = guildRewardId;
			this.SquadAmount = squadAmount;
			this.Hp = hp;
			this.RbAssetDefId = rbAssetDefId;
			this.BattleBgImageId = battleBgImageId;
			this.WinEventPoints = winEventPoints;
			this.SocialBonusUserCount = socialBonusUserCount;
			this.PrimarySkillId = primarySkillId;
			this.PrimarySkillCooldown = primarySkillCooldown;
			this.PassiveSkill = passiveSkill;
			this.PassiveSkillId = passiveSkillId;
			this.Affinity = affinity;
			this.Race = race;
			this.ShareableCount = shareableCount;
			this.TimeLimitInMin = timeLimitInMin;
			this.GuildBonusUserCount = guildBonusUserCount;
			this.ShareableBy = shareableBy;
			// Stores the caller's list reference itself, so later changes the caller makes to that
			// list show up here and in Write.
			this.ImmuneToCommanderEffects = immuneToCommanderEffects;
			this.JuniorMvpMultiplier = juniorMvpMultiplier;
			this.JuniorMvpRewardId = juniorMvpRewardId;
		}
		
		/// <summary>
		/// Wire field 1 (I32). Read requires it.
		/// </summary>
		public int Id { get; set; }
		
		public string Name { get; set; }
		
		public string Description { get; set; }
		
		public int DisplayLevel { get; set; }
		
		public int EscapeBattleTurns { get; set; }
		
		/// <summary>
		/// Scales WinEventPoints into the MVP event-point entry in GetRewards. For example, 200
		/// points times 1.25 gives 250.
		/// </summary>
		public double MvpMultiplier { get; set; }
		
		public double ScoutMultiplier { get; set; }
		
		public double AssistMultiplier { get; set; }
		
		public double FinisherMultiplier { get; set; }
		
		public double SocialMultiplier { get; set; }
		
		public double GuildMultiplier { get; set; }
		
		/// <summary>
		/// An MVP reward id of 0 or less yields no item entries in GetRewards.
		/// </summary>
		public int MvpRewardId { get; set; }
		
		public int ScoutRewardId { get; set; }
		
		/// <summary>
		/// Travels as a Thrift double and is truncated to a long in GetRewards, so 1234.9 is looked
		/// up as reward 1234 and 0.9 as 0, which yields no entries.
		/// </summary>
		public double AssistRewardId { get; set; }
		
		public double FinisherRewardId { get; set; }
		
		public double SocialRewardId { get; set; }
		
		public double GuildRewardId { get; set; }
		
		public int SquadAmount { get; set; }
		
		/// <summary>
		/// Wire field 19 (I32), required like every other field read here.
		/// </summary>
		public int Hp { get; set; }
		
		public int RbAssetDefId { get; set; }
		
		public int BattleBgImageId { get; set; }
		
		/// <summary>
		/// Base value for every event-point figure in GetRewards. When it is positive, it also
		/// becomes the leading summary entry of the result.
		/// </summary>
		public int WinEventPoints { get; set; }
		
		public int SocialBonusUserCount { get; set; }
		
		public int PrimarySkillId { get; set; }
		
		public int PrimarySkillCooldown { get; set; }
		
		/// <summary>
		/// The only boolean field, wire id 29.
		/// </summary>
		public bool PassiveSkill { get; set; }
		
		public int PassiveSkillId { get; set; }
		
		public int Affinity { get; set; }
		
		public int Race { get; set; }
		
		public int ShareableCount { get; set; }
		
		public int TimeLimitInMin { get; set; }
		
		public int GuildBonusUserCount { get; set; }
		
		/// <summary>
		/// Any nonzero value, negative included, makes IsShareable true and so enables the Social
		/// reward in GetRewards.
		/// </summary>
		public int ShareableBy { get; set; }
		
		/// <summary>
		/// Wire field 37, a list of I32 values. Write reads its Count, so it must be non-null
		/// whenever Write runs.
		/// </summary>
		public List<int> ImmuneToCommanderEffects { get; set; }

        /// <summary>
        /// Derived from ShareableBy and not serialized by Read or Write.
        /// </summary>
        public bool IsShareable { get { return ShareableBy != 0; } }

		/// <summary>
		/// Wire field 38 (Double). It scales WinEventPoints for the JuniorMvp reward type.
		/// </summary>
		public double JuniorMvpMultiplier { get; set; }
		
		/// <summary>
		/// Wire field 39 (I32). A value of 0 or less gives the JuniorMvp type no item entries, only
		/// its event points if those are positive.
		/// </summary>
		public int JuniorMvpRewardId { get; set; }

        /// <summary>
        /// For each requested reward type, picks that type's reward id and computes its event
        /// points as WinEventPoints times the type's multiplier, truncated toward zero. For
        /// example, 150 times 0.33 is 49.5, which becomes 49. Each positive reward id expands into
        /// one entry per item GamerReward lists for it, and each positive point value adds one
        /// extra entry. Passing an empty array gives only the summary entry, or an empty array when
        /// WinEventPoints is not positive.
        /// </summary>
        public RaidBossGamerReward[] GetRewards(Const.RaidBossRewardType[] rTypes = null){
            List<RaidBossGamerReward> list = new List<RaidBossGamerReward> ();

            // A null argument means every value the enum declares. Enum.GetValues returns an array
            // of the enum's own type, which is why the as cast yields a usable array.
            rTypes = rTypes ?? Enum.GetValues (typeof(Const.RaidBossRewardType)) as Const.RaidBossRewardType[];
            foreach (var item in rTypes) {
                // rid is a long so the truncated double ids fit. Both values start at zero, so an
                // enum value with no case below adds nothing.
                long rid = 0;
                int ep = 0;
                switch (item) {
                case Const.RaidBossRewardType.Mvp:
                    rid = MvpRewardId;
                    // The cast truncates rather than rounds. A product of -0.5 or 0.9 becomes 0
                    // and is dropped by the ep > 0 test.
                    ep = (int)(WinEventPoints * MvpMultiplier);
                    break;
                case Const.RaidBossRewardType.JuniorMvp:
                    rid = JuniorMvpRewardId;
                    ep = (int)(WinEventPoints * JuniorMvpMultiplier);
                    break;
                case Const.RaidBossRewardType.Scout:
                    rid = ScoutRewardId;
                    ep = (int)(WinEventPoints * ScoutMultiplier);
                    break;
                case Const.RaidBossRewardType.Finisher:
                    // The double id is truncated toward zero before the lookup.
                    rid = (long)FinisherRewardId;
                    ep = (int)(WinEventPoints * FinisherMultiplier);
                    break;
                case Const.RaidBossRewardType.Assist:
                    rid = (long)AssistRewardId;
                    ep = (int)(WinEventPoints * AssistMultiplier);
                    break;
                case Const.RaidBossRewardType.Social:
                    // Without sharing, rid and ep stay zero, so the Social type contributes no
                    // entries at all.
                    if (IsShareable) {
                        rid = (long)SocialRewardId;
                        ep = (int)(WinEventPoints * SocialMultiplier);
                    }
                    break;
                case Const.RaidBossRewardType.Guild:
                    rid = (long)GuildRewardId;
                    ep = (int)(WinEventPoints * GuildMultiplier);
                    break;
                }

                // Only positive ids are looked up. Every item GamerReward reports for that id
                // becomes its own entry, tagged with the current reward type.
                if (rid > 0) {
                    GamerReward gr = new GamerReward (rid);
                    List<GamerReward.RewardItem> rii = gr.GetRewardItemList ();
                    foreach (var itemr in rii) {
                        list.Add (new RaidBossGamerReward (item, itemr));
                    }
                }
                // Negative or zero point values, such as those from a zero or negative multiplier,
                // produce no event-point entry.
                if (ep > 0) {
                    GamerReward.RewardItem epItem = new GamerReward.RewardItem ();
                    // The synthetic id marks this entry as event points rather than a catalogue
                    // item.
                    epItem.Id = epRewardId;
                    epItem.Quantity = ep;
                    // The label comes from the localization table at call time, so it follows the
                    // current language.
                    epItem.Name = BBLocalization.Get ("ui_event_points");
                    list.Add (new RaidBossGamerReward (item, epItem));
                }
            }

            // Orders entries by the numeric value of their reward type. The subtraction returns
            // negative, zero or positive as a's type is below, equal to or above b's.
            list.Sort ((a, b) => {
                return (int)a.type - (int)b.type;
            });
            // This sort runs last, so sortLevel decides the final ascending order of the entries.
            list.Sort ((a, b) => {
                return (int)a.sortLevel - (int)b.sortLevel;
            });
            // Inserted after both sorts, so the summary entry is first whenever it is present. It
            // is added whichever reward types were requested.
            if (WinEventPoints > 0) {
                list.Insert (0, new RaidBossGamerReward (WinEventPoints));
            }
            // Returns a new array, which is empty when no type produced an entry and
            // WinEventPoints is not positive.
            return list.ToArray ();
        }

		/// <summary>
		/// Reads fields in whatever order they arrive and assigns each matching one as soon as it
		/// is read. Once the struct end is consumed, it throws TProtocolException with INVALID_DATA
		/// for the first required field, in id order, that never arrived with the right type.
		/// Properties assigned before the throw remain set on this object.
		/// </summary>
		public void Read (TProtocol iprot)
		{
			// One flag per required field. A field that arrives with the wrong wire type is
			// skipped and leaves its flag false, so the checks after the loop still reject the
			// struct.
			bool isset_id = false;
			bool isset_name = false;
			bool isset_description = false;
			bool isset_displayLevel = false;
			bool isset_escapeBattleTurns = false;
			bool isset_mvpMultiplier = false;
			bool isset_scoutMultiplier = false;
			bool isset_assistMultiplier = false;
			bool isset_finisherMultiplier = false;
			bool isset_socialMultiplier = false;
			bool isset_guildMultiplier = false;
			bool isset_mvpRewardId = false;
			bool isset_scoutRewardId = false;
			bool isset_assistRewardId = false;
			bool isset_finisherRewardId = false;
			bool isset_socialRewardId = false;
			bool isset_guildRewardId = false;
			bool isset_squadAmount = false;
			bool isset_hp = false;
			bool isset_rbAssetDefId = false;
			bool isset_battleBgImageId = false;
			bool isset_winEventPoints = false;
			bool isset_socialBonusUserCount = false;
			bool isset_primarySkillId = false;
			bool isset_primarySkillCooldown = false;
			bool isset_passiveSkill = false;
			bool isset_passiveSkillId = false;
			bool isset_affinity = false;
			bool isset_race = false;
			bool isset_shareableCount = false;
			bool isset_timeLimitInMin = false;
			bool isset_guildBonusUserCount = false;
			bool isset_shareableBy = false;
			bool isset_immuneToCommanderEffects = false;
			bool isset_juniorMvpMultiplier = false;
			bool isset_juniorMvpRewardId = false;
			TField field;
			iprot.ReadStructBegin();
			while (true)
			{
				field = iprot.ReadFieldBegin();
				// The Stop marker ends the field sequence. It carries no id, so it is tested
				// before the switch.
				if (field.Type == TType.Stop) {
					break;
				}
				// Ids 22, 24 and 25 have no case and fall through to the default skip, just like
				// any id above 39.
				switch (field.ID)
				{
					case 1:
						if (field.Type == TType.I32) {
							Id = iprot.ReadI32();
							isset_id = true;
						} else {
							// Skipping consumes the mismatched value so the next ReadFieldBegin
							// starts at a field boundary.
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == TType.String) {
							Name = iprot.ReadString();
							isset_name = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == TType.String) {
							Description = iprot.ReadString();
							isset_description = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == TType.I32) {
							DisplayLevel = iprot.ReadI32();
							isset_displayLevel = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == TType.I32) {
							EscapeBattleTurns = iprot.ReadI32();
							isset_escapeBattleTurns = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						if (field.Type == TType.Double) {
							MvpMultiplier = iprot.ReadDouble();
							isset_mvpMultiplier = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 7:
						if (field.Type == TType.Double) {
							ScoutMultiplier = iprot.ReadDouble();
							isset_scoutMultiplier = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 8:
						if (field.Type == TType.Double) {
							AssistMultiplier = iprot.ReadDouble();
							isset_assistMultiplier = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 9:
						if (field.Type == TType.Double) {
							FinisherMultiplier = iprot.ReadDouble();
							isset_finisherMultiplier = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 10:
						if (field.Type == TType.Double) {
							SocialMultiplier = iprot.ReadDouble();
							isset_socialMultiplier = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 11:
						if (field.Type == TType.Double) {
							GuildMultiplier = iprot.ReadDouble();
							isset_guildMultiplier = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 12:
						if (field.Type == TType.I32) {
							MvpRewardId = iprot.ReadI32();
							isset_mvpRewardId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 13:
						if (field.Type == TType.I32) {
							ScoutRewardId = iprot.ReadI32();
							isset_scoutRewardId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 14:
						if (field.Type == TType.Double) {
							AssistRewardId = iprot.ReadDouble();
							isset_assistRewardId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 15:
						if (field.Type == TType.Double) {
							FinisherRewardId = iprot.ReadDouble();
							isset_finisherRewardId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 16:
						if (field.Type == TType.Double) {
							SocialRewardId = iprot.ReadDouble();
							isset_socialRewardId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 17:
						if (field.Type == TType.Double) {
							GuildRewardId = iprot.ReadDouble();
							isset_guildRewardId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 18:
						if (field.Type == TType.I32) {
							SquadAmount = iprot.ReadI32();
							isset_squadAmount = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 19:
						if (field.Type == TType.I32) {
							Hp = iprot.ReadI32();
							isset_hp = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 20:
						if (field.Type == TType.I32) {
							RbAssetDefId = iprot.ReadI32();
							isset_rbAssetDefId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 21:
						if (field.Type == TType.I32) {
							BattleBgImageId = iprot.ReadI32();
							isset_battleBgImageId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 23:
						if (field.Type == TType.I32) {
							WinEventPoints = iprot.ReadI32();
							isset_winEventPoints = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 26:
						if (field.Type == TType.I32) {
							SocialBonusUserCount = iprot.ReadI32();
							isset_socialBonusUserCount = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 27:
						if (field.Type == TType.I32) {
							PrimarySkillId = iprot.ReadI32();
							isset_primarySkillId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 28:
						if (field.Type == TType.I32) {
							PrimarySkillCooldown = iprot.ReadI32();
							isset_primarySkillCooldown = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 29:
						if (field.Type == TType.Bool) {
							PassiveSkill = iprot.ReadBool();
							isset_passiveSkill = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 30:
						if (field.Type == TType.I32) {
							PassiveSkillId = iprot.ReadI32();
							isset_passiveSkillId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 31:
						if (field.Type == TType.I32) {
							Affinity = iprot.ReadI32();
							isset_affinity = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 32:
						if (field.Type == TType.I32) {
							Race = iprot.ReadI32();
							isset_race = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 33:
						if (field.Type == TType.I32) {
							ShareableCount = iprot.ReadI32();
							isset_shareableCount = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 34:
						if (field.Type == TType.I32) {
							TimeLimitInMin = iprot.ReadI32();
							isset_timeLimitInMin = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 35:
						if (field.Type == TType.I32) {
							GuildBonusUserCount = iprot.ReadI32();
							isset_guildBonusUserCount = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 36:
						if (field.Type == TType.I32) {
							ShareableBy = iprot.ReadI32();
							isset_shareableBy = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 37:
						if (field.Type == TType.List) {
							// A new list replaces any earlier one, so if field 37 appears twice
							// only the last occurrence is kept.
							ImmuneToCommanderEffects = new List<int>();
							TList effectList = iprot.ReadListBegin();
							// The element count comes from the list header. Each element is read
							// as I32 without checking the element type the header declares.
							for (int index = 0; index < effectList.Count; ++index)
							{
								int effect = iprot.ReadI32();
								ImmuneToCommanderEffects.Add(effect);
							}
							iprot.ReadListEnd();
							isset_immuneToCommanderEffects = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 38:
						if (field.Type == TType.Double) {
							JuniorMvpMultiplier = iprot.ReadDouble();
							isset_juniorMvpMultiplier = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 39:
						if (field.Type == TType.I32) {
							JuniorMvpRewardId = iprot.ReadI32();
							isset_juniorMvpRewardId = true;
						} else {
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Unknown ids are consumed and ignored, so the struct still parses when it
					// carries fields this class does not know.
					default:
						TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				// Called once per field, after both matched and skipped fields.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
			// These checks run only after ReadStructEnd, so a missing field is reported after the
			// whole struct has been consumed from the stream.
			if (!isset_id)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_name)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_description)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_displayLevel)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_escapeBattleTurns)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_mvpMultiplier)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_scoutMultiplier)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_assistMultiplier)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_finisherMultiplier)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_socialMultiplier)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_guildMultiplier)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_mvpRewardId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_scoutRewardId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_assistRewardId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_finisherRewardId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_socialRewardId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_guildRewardId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_squadAmount)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_hp)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_rbAssetDefId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_battleBgImageId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_winEventPoints)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_socialBonusUserCount)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_primarySkillId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_primarySkillCooldown)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_passiveSkill)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_passiveSkillId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_affinity)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_race)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_shareableCount)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_timeLimitInMin)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_guildBonusUserCount)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_shareableBy)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_immuneToCommanderEffects)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_juniorMvpMultiplier)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_juniorMvpRewardId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Writes all 36 fields unconditionally, in ascending id order, with the same names, types
		/// and ids Read expects, then writes the stop marker and the struct end. Nothing is checked
		/// before writing, and ImmuneToCommanderEffects is dereferenced for its Count.
		/// </summary>
		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("RaidBoss");
			oprot.WriteStructBegin(struc);
			// One TField instance is reused for every field. Name, Type and ID are all reset
			// before each WriteFieldBegin, so none of them carries over from the previous field.
			TField field = new TField();
			field.Name = "id";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Id);
			oprot.WriteFieldEnd();
			field.Name = "name";
			field.Type = TType.String;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Name);
			oprot.WriteFieldEnd();
			field.Name = "description";
			field.Type = TType.String;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Description);
			oprot.WriteFieldEnd();
			field.Name = "displayLevel";
			field.Type = TType.I32;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(DisplayLevel);
			oprot.WriteFieldEnd();
			field.Name = "escapeBattleTurns";
			field.Type = TType.I32;
			field.ID = 5;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(EscapeBattleTurns);
			oprot.WriteFieldEnd();
			field.Name = "mvpMultiplier";
			field.Type = TType.Double;
			field.ID = 6;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(MvpMultiplier);
			oprot.WriteFieldEnd();
			field.Name = "scoutMultiplier";
			field.Type = TType.Double;
			field.ID = 7;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(ScoutMultiplier);
			oprot.WriteFieldEnd();
			field.Name = "assistMultiplier";
			field.Type = TType.Double;
			field.ID = 8;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(AssistMultiplier);
			oprot.WriteFieldEnd();
			field.Name = "finisherMultiplier";
			field.Type = TType.Double;
			field.ID = 9;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(FinisherMultiplier);
			oprot.WriteFieldEnd();
			field.Name = "socialMultiplier";
			field.Type = TType.Double;
			field.ID = 10;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(SocialMultiplier);
			oprot.WriteFieldEnd();
			field.Name = "guildMultiplier";
			field.Type = TType.Double;
			field.ID = 11;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(GuildMultiplier);
			oprot.WriteFieldEnd();
			field.Name = "mvpRewardId";
			field.Type = TType.I32;
			field.ID = 12;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(MvpRewardId);
			oprot.WriteFieldEnd();
			field.Name = "scoutRewardId";
			field.Type = TType.I32;
			field.ID = 13;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(ScoutRewardId);
			oprot.WriteFieldEnd();
			field.Name = "assistRewardId";
			field.Type = TType.Double;
			field.ID = 14;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(AssistRewardId);
			oprot.WriteFieldEnd();
			field.Name = "finisherRewardId";
			field.Type = TType.Double;
			field.ID = 15;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(FinisherRewardId);
			oprot.WriteFieldEnd();
			field.Name = "socialRewardId";
			field.Type = TType.Double;
			field.ID = 16;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(SocialRewardId);
			oprot.WriteFieldEnd();
			field.Name = "guildRewardId";
			field.Type = TType.Double;
			field.ID = 17;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(GuildRewardId);
			oprot.WriteFieldEnd();
			field.Name = "squadAmount";
			field.Type = TType.I32;
			field.ID = 18;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(SquadAmount);
			oprot.WriteFieldEnd();
			field.Name = "hp";
			field.Type = TType.I32;
			field.ID = 19;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Hp);
			oprot.WriteFieldEnd();
			field.Name = "rbAssetDefId";
			field.Type = TType.I32;
			field.ID = 20;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(RbAssetDefId);
			oprot.WriteFieldEnd();
			field.Name = "battleBgImageId";
			field.Type = TType.I32;
			field.ID = 21;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(BattleBgImageId);
			oprot.WriteFieldEnd();
			// Id 23 follows 21 here, and 26 follows 23 below, matching the ids handled in Read.
			field.Name = "winEventPoints";
			field.Type = TType.I32;
			field.ID = 23;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(WinEventPoints);
			oprot.WriteFieldEnd();
			field.Name = "socialBonusUserCount";
			field.Type = TType.I32;
			field.ID = 26;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(SocialBonusUserCount);
			oprot.WriteFieldEnd();
			field.Name = "primarySkillId";
			field.Type = TType.I32;
			field.ID = 27;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(PrimarySkillId);
			oprot.WriteFieldEnd();
			field.Name = "primarySkillCooldown";
			field.Type = TType.I32;
			field.ID = 28;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(PrimarySkillCooldown);
			oprot.WriteFieldEnd();
			field.Name = "passiveSkill";
			field.Type = TType.Bool;
			field.ID = 29;
			oprot.WriteFieldBegin(field);
			oprot.WriteBool(PassiveSkill);
			oprot.WriteFieldEnd();
			field.Name = "passiveSkillId";
			field.Type = TType.I32;
			field.ID = 30;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(PassiveSkillId);
			oprot.WriteFieldEnd();
			field.Name = "affinity";
			field.Type = TType.I32;
			field.ID = 31;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Affinity);
			oprot.WriteFieldEnd();
			field.Name = "race";
			field.Type = TType.I32;
			field.ID = 32;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Race);
			oprot.WriteFieldEnd();
			field.Name = "shareableCount";
			field.Type = TType.I32;
			field.ID = 33;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(ShareableCount);
			oprot.WriteFieldEnd();
			field.Name = "timeLimitInMin";
			field.Type = TType.I32;
			field.ID = 34;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(TimeLimitInMin);
			oprot.WriteFieldEnd();
			field.Name = "guildBonusUserCount";
			field.Type = TType.I32;
			field.ID = 35;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(GuildBonusUserCount);
			oprot.WriteFieldEnd();
			field.Name = "shareableBy";
			field.Type = TType.I32;
			field.ID = 36;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(ShareableBy);
			oprot.WriteFieldEnd();
			field.Name = "immuneToCommanderEffects";
			field.Type = TType.List;
			field.ID = 37;
			oprot.WriteFieldBegin(field);
			// The list header declares I32 elements and the current count before any element is
			// written, so the count must match the elements that follow.
			oprot.WriteListBegin(new TList(TType.I32, ImmuneToCommanderEffects.Count));
			foreach (int effect in ImmuneToCommanderEffects)
			{
				oprot.WriteI32(effect);
			}
			oprot.WriteListEnd();
			oprot.WriteFieldEnd();
			field.Name = "juniorMvpMultiplier";
			field.Type = TType.Double;
			field.ID = 38;
			oprot.WriteFieldBegin(field);
			oprot.WriteDouble(JuniorMvpMultiplier);
			oprot.WriteFieldEnd();
			field.Name = "juniorMvpRewardId";
			field.Type = TType.I32;
			field.ID = 39;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(JuniorMvpRewardId);
			oprot.WriteFieldEnd();
			// The stop marker is what ends the reader's field loop in Read.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Builds "RaidBoss(Id: ..., Name: ..., ...)" with every property in wire order. Null
		/// strings append nothing. ImmuneToCommanderEffects goes through Append(object), so it
		/// prints the list's type name rather than its elements.
		/// </summary>
		public override string ToString() {
			StringBuilder sb = new StringBuilder("RaidBoss(");
			sb.Append("Id: ");
			sb.Append(Id);
			sb.Append(",Name: ");
			sb.Append(Name);
			sb.Append(",Description: ");
			sb.Append(Description);
			sb.Append(",DisplayLevel: ");
			sb.Append(DisplayLevel);
			sb.Append(",EscapeBattleTurns: ");
			sb.Append(EscapeBattleTurns);
			sb.Append(",MvpMultiplier: ");
			sb.Append(MvpMultiplier);
			sb.Append(",ScoutMultiplier: ");
			sb.Append(ScoutMultiplier);
			sb.Append(",AssistMultiplier: ");
			sb.Append(AssistMultiplier);
			sb.Append(",FinisherMultiplier: ");
			sb.Append(FinisherMultiplier);
			sb.Append(",SocialMultiplier: ");
			sb.Append(SocialMultiplier);
			sb.Append(",GuildMultiplier: ");
			sb.Append(GuildMultiplier);
			sb.Append(",MvpRewardId: ");
			sb.Append(MvpRewardId);
			sb.Append(",ScoutRewardId: ");
			sb.Append(ScoutRewardId);
			sb.Append(",AssistRewardId: ");
			sb.Append(AssistRewardId);
			sb.Append(",FinisherRewardId: ");
			sb.Append(FinisherRewardId);
			sb.Append(",SocialRewardId: ");
			sb.Append(SocialRewardId);
			sb.Append(",GuildRewardId: ");
			sb.Append(GuildRewardId);
			sb.Append(",SquadAmount: ");
			sb.Append(SquadAmount);
			sb.Append(",Hp: ");
			sb.Append(Hp);
			sb.Append(",RbAssetDefId: ");
			sb.Append(RbAssetDefId);
			sb.Append(",BattleBgImageId: ");
			sb.Append(BattleBgImageId);
			sb.Append(",WinEventPoints: ");
			sb.Append(WinEventPoints);
			sb.Append(",SocialBonusUserCount: ");
			sb.Append(SocialBonusUserCount);
			sb.Append(",PrimarySkillId: ");
			sb.Append(PrimarySkillId);
			sb.Append(",PrimarySkillCooldown: ");
			sb.Append(PrimarySkillCooldown);
			sb.Append(",PassiveSkill: ");
			sb.Append(PassiveSkill);
			sb.Append(",PassiveSkillId: ");
			sb.Append(PassiveSkillId);
			sb.Append(",Affinity: ");
			sb.Append(Affinity);
			sb.Append(",Race: ");
			sb.Append(Race);
			sb.Append(",ShareableCount: ");
			sb.Append(ShareableCount);
			sb.Append(",TimeLimitInMin: ");
			sb.Append(TimeLimitInMin);
			sb.Append(",GuildBonusUserCount: ");
			sb.Append(GuildBonusUserCount);
			sb.Append(",ShareableBy: ");
			sb.Append(ShareableBy);
			sb.Append(",ImmuneToCommanderEffects: ");
			sb.Append(ImmuneToCommanderEffects);
			sb.Append(",JuniorMvpMultiplier: ");
			sb.Append(JuniorMvpMultiplier);
			sb.Append(",JuniorMvpRewardId: ");
			sb.Append(JuniorMvpRewardId);
			sb.Append(")");
			return sb.ToString();
		}
	}
}
