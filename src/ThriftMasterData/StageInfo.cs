/*
 * Holds one stage's master-data record and converts it to and from the Thrift wire format. It also
 * derives star multipliers, the star cap, the next star reward, race-match bonuses and
 * map-visibility enums from the stored values. Nine fields are required and live in plain
 * auto-properties; fourteen are optional and live in private fields whose property setters also
 * raise a matching flag in __isset. Read fills the object through those setters, so every optional
 * value it accepts becomes flagged, and it rejects the record if any required field never arrived.
 * Write then emits required fields unconditionally and optional ones only when flagged, so
 * optional values that Read accepted are written back out.
 */
using BridaFen.Common;
using ThriftMasterData;
using System;
using System.Collections.Generic;
using System.Text;
using Object=System.Object;
using UnityEngine;
using Thrift.Protocol;

namespace ThriftMasterData
{
    /// <summary>
    /// The fields split into two groups. Stage identity, cost, difficulty and star multipliers are
    /// required and have no presence flag. Race-match boost, gacha offer, star requirements and
    /// rewards, tactics and map-visibility settings are optional and tracked through __isset.
    /// </summary>
    [Serializable]
    public class StageInfo : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
    {
        /// <summary>
        /// Backing storage for the fourteen optional fields. They are only reached through
        /// properties so that every assignment also records presence in __isset. Writing a field
        /// directly would bypass the flag and Write would silently omit the value.
        /// </summary>
        private double _raceMatchBoost;
        private int _rndGachaOfferId;
        private double _rndGachaProbability;
        private int _star4Req;
        private int _star5Req;
        private int _star1Reward;
        private int _star2Reward;
        private int _star3Reward;
        private int _star4Reward;
        private int _star5Reward;
        private bool _disallowTactics;
        private int _mapVisibilityType;
        private bool _highLightAllyCastle;
        private int _enemyVisibilityHighlightType;

        /// <summary>
        /// One flag per optional field. It is set to true by that field's property setter and never
        /// cleared anywhere in this class. Write consults it to decide whether the field goes on
        /// the wire; required fields have no entry here.
        /// </summary>
        public Isset __isset;
        [Serializable]
        public struct Isset {
            public bool raceMatchBoost;
            public bool rndGachaOfferId;
            public bool rndGachaProbability;
            public bool star4Req;
            public bool star5Req;
            public bool star1Reward;
            public bool star2Reward;
            public bool star3Reward;
            public bool star4Reward;
            public bool star5Reward;
            public bool disallowTactics;
            public bool mapVisibilityType;
            public bool highLightAllyCastle;
            public bool enemyVisibilityHighlightType;
        }
        
        /// <summary>
        /// Leaves every flag false and every property at its default, so StarMultType starts null
        /// and numeric fields start at zero. Read is expected to populate an instance made this
        /// way.
        /// </summary>
        public StageInfo() {
        }
        
        /// <summary>
        /// Assigns exactly the nine required fields. No optional setter runs here, so a freshly
        /// built record writes none of the optional fields until they are assigned.
        /// </summary>
        public StageInfo(long stageId, int difficulty, int energyCost, int enemyLevel, double captureMult, int difficultyMetric, string starMultType, double star2Mult, double star3Mult) : this() {
            this.StageId = stageId;
            this.Difficulty = difficulty;
            this.EnergyCost = energyCost;
            this.EnemyLevel = enemyLevel;
            this.CaptureMult = captureMult;
            this.DifficultyMetric = difficultyMetric;
            this.StarMultType = starMultType;
            this.Star2Mult = star2Mult;
            this.Star3Mult = star3Mult;
        }

        /// <summary>
        /// Maps a star count to a multiplier. For example, 2 returns Star2Mult, while 3, 4 or 5 all
        /// return Star3Mult. Any count of 1 or less, including 0 and negative values, falls through
        /// to a neutral 1.
        /// </summary>
        public double GetStarMultiplier(int stars)
        {
            //first place star gives nothing
            if (stars == 2)
            {
                return Star2Mult;
            }
            else if(stars >= 3)
            {
                return Star3Mult;
            }
            
            return 1;
        }

        /// <summary>
        /// Builds a new list on every call, pairing each race-match id of the stage with this
        /// record's single RaceMatchBoost value.
        /// </summary>
        public List<RaceMatchBonus> GetRaceMatchBonusList()
        {
            // Reads the global model manager at call time, so the result depends on whichever
            // MasterData is loaded then. The stage is found by this record's StageId rather than
            // being stored here.
            MasterData md = SuperNovaModelManager.Instance.Get<MasterData>();
            Stage stage = md.Stage[StageId];

            List<RaceMatchBonus> result = new List<RaceMatchBonus>();

            // An empty list comes back when the stage has no race-match ids or when the boost is
            // exactly zero. A boost of 0 therefore disables the bonuses even when the stage lists
            // ids.
            if(stage.RaceMatchIds != null && RaceMatchBoost != 0)
            {
                // Ids are copied in stage order without de-duplication, so an id listed twice
                // yields two bonus entries.
                foreach(int id in stage.RaceMatchIds)
                {
                    result.Add(new RaceMatchBonus(id, RaceMatchBoost));
                }
            }

            return result;
        }

        /// <summary>
        /// Works out the star cap from the optional requirement fields, where a negative
        /// requirement switches that star off. For example, Star4Req = -1 gives 3 whatever Star5Req
        /// holds. Star4Req = 10 with Star5Req = -1 gives 4. When neither field was ever set both
        /// read as 0, which is not negative, so the cap is 5.
        /// </summary>
        public int GetMaxPossibleStars()
        {
            if(Star4Req < 0)
            {
                return 3;
            }
            else if (Star5Req < 0)
            {
                return 4;
            }

            return 5;
        }

        //indexed from 1-5
        public int[] GetAllStarRewardsArray()
        {
            // Position i holds the reward for star i + 1, so GetNextStarReward can index by the
            // current star count directly.
            return new int[]{Star1Reward, Star2Reward, Star3Reward, Star4Reward, Star5Reward};
        }

        /// <summary>
        /// Scans from the reward for star currentStar + 1 up to the star cap and returns the first
        /// reward above zero. If none is positive, the value returned is whatever the last examined
        /// slot held. If the loop never runs because currentStar is already at or past the cap, the
        /// result is 0.
        /// </summary>
        public int GetNextStarReward(int currentStar)
        {
            int maxStars = GetMaxPossibleStars();
            int[] rewardArray = GetAllStarRewardsArray();
            int starReward = 0;

            // Example with cap 5, currentStar 1 and rewards {10, 0, 0, 30, 50}. Index 1 (star 2)
            // is 0 and index 2 (star 3) is 0, then index 3 (star 4) is 30, which is returned. The
            // Length check keeps the index inside the five-slot array. A negative currentStar
            // would index before the start of the array.
            for (int i = currentStar; i < maxStars && i < rewardArray.Length; i++)
            {
                starReward = rewardArray[i];
                if (starReward > 0)
                {
                    break;
                }
            }

            return starReward;
        }

        /// <summary>
        /// Converts the raw integer through its decimal string. Enum.Parse accepts numeric strings
        /// and yields the member with that underlying value, so 2 becomes "2" and then the member
        /// numbered 2. A number with no named member still parses to an unnamed value instead of
        /// failing.
        /// </summary>
        public Const.MapVisibilityType MapVisibilityEnumType
        {
            get{ return (Const.MapVisibilityType)Enum.Parse(typeof(Const.MapVisibilityType), MapVisibilityType.ToString()); }
        }
        /// <summary>
        /// Combines flag values with bitwise OR. When HighLightAllyCastle is true the result
        /// carries both ALLY and OWNER; otherwise only OWNER. An unset flag reads as false, so the
        /// default is OWNER alone.
        /// </summary>
        public Const.MapVisibilityHighlightType AllyMapVisibilityHighlightEnumType
        {
            get{ return HighLightAllyCastle ? Const.MapVisibilityHighlightType.ALLY | Const.MapVisibilityHighlightType.OWNER : Const.MapVisibilityHighlightType.OWNER; }
        }
        /// <summary>
        /// Same string round trip as MapVisibilityEnumType, applied to the enemy highlight integer.
        /// Because the target is a flags-style enum, a stored number can stand for a combination of
        /// members.
        /// </summary>
        public Const.MapVisibilityHighlightType EnemyMapVisibilityHighlightEnumType
        {
            get{ return (Const.MapVisibilityHighlightType) Enum.Parse(typeof(Const.MapVisibilityHighlightType), EnemyVisibilityHighlightType.ToString()); }
        }

        /// <summary>
        /// The required fields use plain auto-properties with no presence tracking. Read tracks
        /// their arrival with local flags instead, and Write always emits them.
        /// </summary>
        public long StageId { get; set; }

        public int Difficulty { get; set; }

        public int EnergyCost { get; set; }

        public int EnemyLevel { get; set; }

        public double CaptureMult { get; set; }

        public int DifficultyMetric { get; set; }

        /// <summary>
        /// Setting any value, including 0, marks the field present. An explicit zero is therefore
        /// still written, even though GetRaceMatchBonusList treats zero as no boost.
        /// </summary>
        public double RaceMatchBoost
        {
            get { return _raceMatchBoost; }
            set
            {
                __isset.raceMatchBoost = true;
                _raceMatchBoost = value;
            }
        }

        /// <summary>
        /// Sent as a Thrift string and required by Read, yet no helper in this class consults it;
        /// GetStarMultiplier picks between Star2Mult and Star3Mult from the star count alone.
        /// </summary>
        public string StarMultType { get; set; }

        public double Star2Mult { get; set; }

        public double Star3Mult { get; set; }

        public int RndGachaOfferId
        {
            get { return _rndGachaOfferId; }
            set
            {
                __isset.rndGachaOfferId = true;
                _rndGachaOfferId = value;
            }
        }

        public double RndGachaProbability
        {
            get { return _rndGachaProbability; }
            set
            {
                __isset.rndGachaProbability = true;
                _rndGachaProbability = value;
            }
        }

        /// <summary>
        /// A negative value limits GetMaxPossibleStars to 3 and takes precedence over Star5Req.
        /// </summary>
        public int Star4Req
        {
            get { return _star4Req; }
            set
            {
                __isset.star4Req = true;
                _star4Req = value;
            }
        }

        /// <summary>
        /// Only consulted by GetMaxPossibleStars when Star4Req is not negative; a negative value
        /// then caps stars at 4.
        /// </summary>
        public int Star5Req
        {
            get { return _star5Req; }
            set
            {
                __isset.star5Req = true;
                _star5Req = value;
            }
        }

        /// <summary>
        /// Star1Reward to Star5Reward fill slots 0 to 4 of GetAllStarRewardsArray. In
        /// GetNextStarReward a value of zero or less counts as no reward.
        /// </summary>
        public int Star1Reward
        {
            get { return _star1Reward; }
            set
            {
                __isset.star1Reward = true;
                _star1Reward = value;
            }
        }

        public int Star2Reward
        {
            get { return _star2Reward; }
            set
            {
                __isset.star2Reward = true;
                _star2Reward = value;
            }
        }

        public int Star3Reward
        {
            get { return _star3Reward; }
            set
            {
                __isset.star3Reward = true;
                _star3Reward = value;
            }
        }

        public int Star4Reward
        {
            get { return _star4Reward; }
            set
            {
                __isset.star4Reward = true;
                _star4Reward = value;
            }
        }

        public int Star5Reward
        {
            get { return _star5Reward; }
            set
            {
                __isset.star5Reward = true;
                _star5Reward = value;
            }
        }

        public bool DisallowTactics
        {
            get { return _disallowTactics; }
            set
            {
                __isset.disallowTactics = true;
                _disallowTactics = value;
            }
        }

        /// <summary>
        /// Raw integer kept for the wire; MapVisibilityEnumType is the typed view of it.
        /// </summary>
        public int MapVisibilityType
        {
            get { return _mapVisibilityType; }
            set
            {
                __isset.mapVisibilityType = true;
                _mapVisibilityType = value;
            }
        }

        /// <summary>
        /// Feeds AllyMapVisibilityHighlightEnumType, where true adds ALLY to the OWNER highlight.
        /// </summary>
        public bool HighLightAllyCastle
        {
            get { return _highLightAllyCastle; }
            set
            {
                __isset.highLightAllyCastle = true;
                _highLightAllyCastle = value;
            }
        }

        /// <summary>
        /// Raw integer kept for the wire; EnemyMapVisibilityHighlightEnumType is the typed view of
        /// it.
        /// </summary>
        public int EnemyVisibilityHighlightType
        {
            get { return _enemyVisibilityHighlightType; }
            set
            {
                __isset.enemyVisibilityHighlightType = true;
                _enemyVisibilityHighlightType = value;
            }
        }

        /// <summary>
        /// Reads fields in whatever order the protocol delivers them until the Stop marker. Each
        /// field is routed by its numeric ID and is only accepted when its wire type matches.
        /// Values are assigned as they arrive, so if a required-field check throws at the end, the
        /// object is left partly filled.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            // Presence of required fields is tracked only in these locals, because their
            // properties have no __isset entries. A required field whose wire type was wrong is
            // skipped and stays unset here, which also leads to rejection.
            bool isset_stageId = false;
            bool isset_difficulty = false;
            bool isset_energyCost = false;
            bool isset_enemyLevel = false;
            bool isset_captureMult = false;
            bool isset_difficultyMetric = false;
            bool isset_starMultType = false;
            bool isset_star2Mult = false;
            bool isset_star3Mult = false;
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                // Stop is the only way out of the loop; Write always ends a struct with it.
                if (field.Type == TType.Stop)
                {
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.I64) {
                            StageId = iprot.ReadI64();
                            isset_stageId = true;
                        } else {
                            // Skipping consumes the value's bytes so the stream stays aligned on
                            // the next field header. Without it a mismatched type would
                            // desynchronise every read that follows.
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32) {
                            Difficulty = iprot.ReadI32();
                            isset_difficulty = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32) {
                            EnergyCost = iprot.ReadI32();
                            isset_energyCost = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.I32) {
                            EnemyLevel = iprot.ReadI32();
                            isset_enemyLevel = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.Double) {
                            CaptureMult = iprot.ReadDouble();
                            isset_captureMult = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.I32) {
                            DifficultyMetric = iprot.ReadI32();
                            isset_difficultyMetric = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.Double) {
                            // Optional values go through their property setters, which raise the
                            // __isset flag. Write will therefore send them back out.
                            RaceMatchBoost = iprot.ReadDouble();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 8:
                        if (field.Type == TType.String) {
                            StarMultType = iprot.ReadString();
                            isset_starMultType = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 9:
                        if (field.Type == TType.Double) {
                            Star2Mult = iprot.ReadDouble();
                            isset_star2Mult = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 10:
                        if (field.Type == TType.Double) {
                            Star3Mult = iprot.ReadDouble();
                            isset_star3Mult = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 11:
                        if (field.Type == TType.I32) {
                            RndGachaOfferId = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 12:
                        if (field.Type == TType.Double) {
                            RndGachaProbability = iprot.ReadDouble();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 13:
                        if (field.Type == TType.I32) {
                            Star4Req = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 14:
                        if (field.Type == TType.I32) {
                            Star5Req = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 15:
                        if (field.Type == TType.I32) {
                            Star1Reward = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 16:
                        if (field.Type == TType.I32) {
                            Star2Reward = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 17:
                        if (field.Type == TType.I32) {
                            Star3Reward = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 18:
                        if (field.Type == TType.I32) {
                            Star4Reward = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 19:
                        if (field.Type == TType.I32) {
                            Star5Reward = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 20:
                        if (field.Type == TType.Bool) {
                            DisallowTactics = iprot.ReadBool();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 21:
                        if (field.Type == TType.I32) {
                            MapVisibilityType = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 22:
                        if (field.Type == TType.Bool) {
                            HighLightAllyCastle = iprot.ReadBool();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 23:
                        if (field.Type == TType.I32) {
                            EnemyVisibilityHighlightType = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Unknown field IDs are consumed and discarded, so data carrying extra fields
                    // still parses. Those extra fields are not kept and will not be written back.
                    default:
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // Validation runs only after ReadStructEnd, so the whole struct has been consumed
            // before any failure is raised. Each missing required field produces the same
            // INVALID_DATA error, with no indication of which one was missing.
            if (!isset_stageId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_difficulty)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_energyCost)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_enemyLevel)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_captureMult)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_difficultyMetric)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_starMultType)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_star2Mult)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_star3Mult)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot)
        {
            // Writes fields in ascending ID order from 1 to 23. The order is not required by Read,
            // which accepts any order.
            TStruct struc = new TStruct("StageInfo");
            oprot.WriteStructBegin(struc);
            // One TField instance is reused for every field, with its name, type and ID
            // overwritten before each WriteFieldBegin call.
            TField field = new TField();
            field.Name = "stageId";
            field.Type = TType.I64;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(StageId);
            oprot.WriteFieldEnd();
            field.Name = "difficulty";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Difficulty);
            oprot.WriteFieldEnd();
            field.Name = "energyCost";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(EnergyCost);
            oprot.WriteFieldEnd();
            field.Name = "enemyLevel";
            field.Type = TType.I32;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(EnemyLevel);
            oprot.WriteFieldEnd();
            field.Name = "captureMult";
            field.Type = TType.Double;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteDouble(CaptureMult);
            oprot.WriteFieldEnd();
            field.Name = "difficultyMetric";
            field.Type = TType.I32;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(DifficultyMetric);
            oprot.WriteFieldEnd();
            // Optional fields are emitted only when their flag is set. An unflagged field is
            // absent from the output rather than written as zero or false.
            if (__isset.raceMatchBoost) {
                field.Name = "raceMatchBoost";
                field.Type = TType.Double;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(RaceMatchBoost);
                oprot.WriteFieldEnd();
            }
            // Required fields 8 to 10 are written unconditionally, between optional fields 7 and
            // 11, to keep the ascending ID order.
            field.Name = "starMultType";
            field.Type = TType.String;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(StarMultType);
            oprot.WriteFieldEnd();
            field.Name = "star2Mult";
            field.Type = TType.Double;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            oprot.WriteDouble(Star2Mult);
            oprot.WriteFieldEnd();
            field.Name = "star3Mult";
            field.Type = TType.Double;
            field.ID = 10;
            oprot.WriteFieldBegin(field);
            oprot.WriteDouble(Star3Mult);
            oprot.WriteFieldEnd();
            if (__isset.rndGachaOfferId) {
                field.Name = "rndGachaOfferId";
                field.Type = TType.I32;
                field.ID = 11;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(RndGachaOfferId);
                oprot.WriteFieldEnd();
            }
            if (__isset.rndGachaProbability) {
                field.Name = "rndGachaProbability";
                field.Type = TType.Double;
                field.ID = 12;
                oprot.WriteFieldBegin(field);
                oprot.WriteDouble(RndGachaProbability);
                oprot.WriteFieldEnd();
            }
            if (__isset.star4Req) {
                field.Name = "star4Req";
                field.Type = TType.I32;
                field.ID = 13;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(Star4Req);
                oprot.WriteFieldEnd();
            }
            if (__isset.star5Req) {
                field.Name = "star5Req";
                field.Type = TType.I32;
                field.ID = 14;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(Star5Req);
                oprot.WriteFieldEnd();
            }
            if (__isset.star1Reward) {
                field.Name = "star1Reward";
                field.Type = TType.I32;
                field.ID = 15;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(Star1Reward);
                oprot.WriteFieldEnd();
            }
            if (__isset.star2Reward) {
                field.Name = "star2Reward";
                field.Type = TType.I32;
                field.ID = 16;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(Star2Reward);
                oprot.WriteFieldEnd();
            }
            if (__isset.star3Reward) {
                field.Name = "star3Reward";
                field.Type = TType.I32;
                field.ID = 17;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(Star3Reward);
                oprot.WriteFieldEnd();
            }
            if (__isset.star4Reward) {
                field.Name = "star4Reward";
                field.Type = TType.I32;
                field.ID = 18;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(Star4Reward);
                oprot.WriteFieldEnd();
            }
            if (__isset.star5Reward) {
                field.Name = "star5Reward";
                field.Type = TType.I32;
                field.ID = 19;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(Star5Reward);
                oprot.WriteFieldEnd();
            }
            if (__isset.disallowTactics) {
                field.Name = "disallowTactics";
                field.Type = TType.Bool;
                field.ID = 20;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(DisallowTactics);
                oprot.WriteFieldEnd();
            }
            if (__isset.mapVisibilityType) {
                field.Name = "mapVisibilityType";
                field.Type = TType.I32;
                field.ID = 21;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(MapVisibilityType);
                oprot.WriteFieldEnd();
            }
            if (__isset.highLightAllyCastle) {
                field.Name = "highLightAllyCastle";
                field.Type = TType.Bool;
                field.ID = 22;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(HighLightAllyCastle);
                oprot.WriteFieldEnd();
            }
            if (__isset.enemyVisibilityHighlightType) {
                field.Name = "enemyVisibilityHighlightType";
                field.Type = TType.I32;
                field.ID = 23;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(EnemyVisibilityHighlightType);
                oprot.WriteFieldEnd();
            }
            // The Stop marker is what ends Read's loop on the receiving side. The struct would not
            // terminate without it.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Prints every field, including optional ones that were never set, which show their
        /// default values. The output therefore cannot tell an unset field from one set to zero or
        /// false.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("StageInfo(");
            sb.Append("StageId: ");
            sb.Append(StageId);
            sb.Append(",Difficulty: ");
            sb.Append(Difficulty);
            sb.Append(",EnergyCost: ");
            sb.Append(EnergyCost);
            sb.Append(",EnemyLevel: ");
            sb.Append(EnemyLevel);
            sb.Append(",CaptureMult: ");
            sb.Append(CaptureMult);
            sb.Append(",DifficultyMetric: ");
            sb.Append(DifficultyMetric);
            sb.Append(",RaceMatchBoost: ");
            sb.Append(RaceMatchBoost);
            sb.Append(",StarMultType: ");
            sb.Append(StarMultType);
            sb.Append(",Star2Mult: ");
            sb.Append(Star2Mult);
            sb.Append(",Star3Mult: ");
            sb.Append(Star3Mult);
            sb.Append(",RndGachaOfferId: ");
            sb.Append(RndGachaOfferId);
            sb.Append(",RndGachaProbability: ");
            sb.Append(RndGachaProbability);
            sb.Append(",Star4Req: ");
            sb.Append(Star4Req);
            sb.Append(",Star5Req: ");
            sb.Append(Star5Req);
            sb.Append(",Star1Reward: ");
            sb.Append(Star1Reward);
            sb.Append(",Star2Reward: ");
            sb.Append(Star2Reward);
            sb.Append(",Star3Reward: ");
            sb.Append(Star3Reward);
            sb.Append(",Star4Reward: ");
            sb.Append(Star4Reward);
            sb.Append(",Star5Reward: ");
            sb.Append(Star5Reward);
            sb.Append(",DisallowTactics: ");
            sb.Append(DisallowTactics);
            sb.Append(",MapVisibilityType: ");
            sb.Append(MapVisibilityType);
            sb.Append(",HighLightAllyCastle: ");
            sb.Append(HighLightAllyCastle);
            sb.Append(",EnemyVisibilityHighlightType: ");
            sb.Append(EnemyVisibilityHighlightType);
            sb.Append(")");
            return sb.ToString();
        }
    }

}
