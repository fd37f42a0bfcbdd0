/*
 * Holds one enemy spawn entry of master data and moves it to and from a Thrift protocol. Read
 * fills the properties from a stream and throws if any of the eighteen required fields (IDs 1 to
 * 18) is missing. Write emits those fields every time, but emits the six optional ones (IDs 19 to
 * 24) only when their __isset flag is true. The optional properties raise those flags in their
 * setters, so assigning a value, whether from code or from Read, is what makes Write include it.
 * Static helpers group spawns by BucketId and build a synthetic random spawn from one group,
 * marked by two flags that Read and Write never touch.
 */
using System;

namespace ThriftMasterData {
    /// <summary>
    /// Data class for one spawn row. The eighteen required properties are plain auto-properties
    /// with no presence tracking, while the six optional ones keep private backing fields so their
    /// setters can record presence.
    /// </summary>
    [Serializable]
    public class EnemySpawn : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {

        /// <summary>
        /// Backing fields for the optional properties. They are reached only through the properties
        /// below, so each assignment also sets the matching __isset flag.
        /// </summary>
        private int _eventPoints;

        private int _skillCounter1;

        private int _skillCounter2;

        private int _skillCounter3;

        private long _bucketId;

        private int _bucketWeight;

        /// <summary>
        /// One flag per optional field, all false on a fresh instance. True means the property has
        /// been assigned at least once, even if the value was 0, and Write checks it to decide
        /// whether to emit that field.
        /// </summary>
        [Serializable]
        public struct Isset {
            public bool eventPoints;
            public bool skillCounter1;
            public bool skillCounter2;
            public bool skillCounter3;
            public bool bucketId;
            public bool bucketWeight;
        }

        /// <summary>
        /// Public and mutable, so a caller can clear a flag directly to drop an optional field from
        /// the next Write without changing its value.
        /// </summary>
        public Isset __isset = new Isset();

        /// <summary>
        /// Builds only a random-spawn marker: the two flags are set, every data property keeps its
        /// default of 0 or false, and no optional field is flagged.
        /// GenerateRandomEnemySpawnFromBucket is the caller in this file.
        /// </summary>
        public EnemySpawn(bool isRandomSpawn, bool randomSpawnSharesValues) {
            this.IsRandomSpawn = isRandomSpawn;
            this.RandomSpawnSharesValues = randomSpawnSharesValues;
        }

        /// <summary>
        /// Leaves every property at its default; Read then fills such an instance field by field.
        /// </summary>
        public EnemySpawn() {}

        /// <summary>
        /// Assigns all eighteen required fields, so the result can go straight to Write, while the
        /// optional fields stay unflagged and are left out of the output until assigned. Parameter
        /// order follows field IDs 1 to 18, not the numeric suffixes, so enClass3 comes before
        /// enClass2 and enId3 before enId1.
        /// </summary>
        public EnemySpawn(long id, int leaderId, bool hideFlg, bool bossFlg, int enClass1, int enClass3, int enClass2, double enCaptureRate2, bool rareFlg, int tileId, long stageId, int enemyPartyProb, int enId3, int enId2, int enId1, int enCaptureRate3, double enCaptureRate1, int moveType) : this() {
            this.Id = id;
            this.LeaderId = leaderId;
            this.HideFlg = hideFlg;
            this.BossFlg = bossFlg;
            this.EnClass1 = enClass1;
            this.EnClass3 = enClass3;
            this.EnClass2 = enClass2;
            this.EnCaptureRate2 = enCaptureRate2;
            this.RareFlg = rareFlg;
            this.TileId = tileId;
            this.StageId = stageId;
            this.EnemyPartyProb = enemyPartyProb;
            this.EnId3 = enId3;
            this.EnId2 = enId2;
            this.EnId1 = enId1;
            this.EnCaptureRate3 = enCaptureRate3;
            this.EnCaptureRate1 = enCaptureRate1;
            this.MoveType = moveType;
        }

        /// <summary>
        /// Set only by the two-argument constructor. Read and Write ignore it, so an instance read
        /// from a stream always reports false.
        /// </summary>
        public bool IsRandomSpawn { get; private set; }

        /// <summary>
        /// True when every entry of the source bucket had the same three enemy IDs; it carries
        /// meaning only when IsRandomSpawn is true.
        /// </summary>
        public bool RandomSpawnSharesValues { get; private set; }

        /// <summary>
        /// True if any of the three rates is strictly above zero; zero or negative values count as
        /// not capturable. For example, rates 0, 0.0 and 0 give false, while 0, 0.05 and 0 give
        /// true.
        /// </summary>
        public bool CanCapture {
            get {
                return this.EnCaptureRate1 > 0 ||
                       this.EnCaptureRate2 > 0 ||
                       this.EnCaptureRate3 > 0;
            }
        }

        /// <summary>
        /// Maps the leader slot to the enemy ID held in that slot: LeaderId 1 returns EnId1, 2
        /// returns EnId2 and 3 returns EnId3. Any other value, including 0, returns 0, so a result
        /// of 0 does not distinguish "no valid slot" from a slot whose enemy ID is 0.
        /// </summary>
        public int LeaderCharacterId {
            get {
                int result = 0;
                if (this.LeaderId == 1) {
                    result = this.EnId1;
                } else if (this.LeaderId == 2) {
                    result = this.EnId2;
                } else if (this.LeaderId == 3) {
                    result = this.EnId3;
                }

                return result;
            }
        }

        /// <summary>
        /// Groups spawns by BucketId, keeping input order inside each list; an empty sequence gives
        /// an empty dictionary. A spawn whose BucketId was never assigned reads as 0, so it lands
        /// in bucket 0 together with any spawn explicitly set to 0. The lists hold references to
        /// the input objects.
        /// </summary>
        public static System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<EnemySpawn>> GetEnemySpawnBuckets(System.Collections.Generic.IEnumerable<EnemySpawn> enemySpawnList) {
            var result = new System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<EnemySpawn>>();
            foreach (var enemySpawn in enemySpawnList) {
                // The first spawn seen for a bucket creates its list and later ones append, so
                // every list in the result has at least one entry.
                if (result.ContainsKey(enemySpawn.BucketId)) {
                    result[enemySpawn.BucketId].Add(enemySpawn);
                } else {
                    result.Add(enemySpawn.BucketId, new System.Collections.Generic.List<EnemySpawn> { enemySpawn });
                }
            }
            return result;
        }

        /// <summary>
        /// Turns one bucket into a synthetic spawn flagged IsRandomSpawn, returning null for an
        /// empty bucket. When all entries share the same EnId1, EnId2 and EnId3, the result copies
        /// them plus the first entry's LeaderId; otherwise those stay 0 and RandomSpawnSharesValues
        /// is false. Id, StageId, the rates and every other field stay at their defaults either
        /// way.
        /// </summary>
        public static EnemySpawn GenerateRandomEnemySpawnFromBucket(System.Collections.Generic.List<EnemySpawn> bucket) {
            if (bucket.Count == 0) {
                return null;
            }

            // The locals are crossed against their names: enId3 holds the first entry's EnId1 and
            // enId1 holds its EnId3. The comparison and the copy below use the same crossing, so
            // slot 1 is still compared with and copied into slot 1.
            int enId3 = bucket[0].EnId1;
            int enId2 = bucket[0].EnId2;
            int enId1 = bucket[0].EnId3;

            bool sameEnemies = true;
            // The loop starts with the first entry itself, which always matches, and stops at the
            // first entry whose trio differs. Example: trios (10,20,30), (10,20,30), (10,20,31)
            // set sameEnemies to false at the third entry.
            foreach (var enemySpawn in bucket) {
                if (enemySpawn.EnId1 != enId3 || enemySpawn.EnId2 != enId2 || enemySpawn.EnId3 != enId1) {
                    sameEnemies = false;
                    break;
                }
            }

            // sameEnemies is passed on so callers can tell whether the enemy IDs below were filled
            // in.
            EnemySpawn newEnemySpawn = new EnemySpawn(true, sameEnemies);
            if (sameEnemies) {
                // LeaderId comes from the first entry only and is not compared across the bucket,
                // so entries with different leaders still count as sharing values.
                newEnemySpawn.LeaderId = bucket[0].LeaderId;
                newEnemySpawn.EnId1    = enId3;
                newEnemySpawn.EnId2    = enId2;
                newEnemySpawn.EnId3    = enId1;
            }

            return newEnemySpawn;
        }

        /// <summary>
        /// Required fields 1 to 18 start here. They carry no presence flags: Read enforces their
        /// presence and Write always emits them.
        /// </summary>
        public long Id { get; set; }

        public int LeaderId { get; set; }

        public bool HideFlg { get; set; }

        public bool BossFlg { get; set; }

        public int EnClass1 { get; set; }

        public int EnClass3 { get; set; }

        public int EnClass2 { get; set; }

        public double EnCaptureRate2 { get; set; }

        public bool RareFlg { get; set; }

        public int TileId { get; set; }

        public long StageId { get; set; }

        public int EnemyPartyProb { get; set; }

        public int EnId3 { get; set; }

        public int EnId2 { get; set; }

        public int EnId1 { get; set; }

        /// <summary>
        /// Travels as I32 on the wire (field 16), while EnCaptureRate1 and EnCaptureRate2 travel as
        /// Double.
        /// </summary>
        public int EnCaptureRate3 { get; set; }

        public double EnCaptureRate1 { get; set; }

        public int MoveType { get; set; }

        /// <summary>
        /// Optional field 19. Each optional setter flags the field before storing the value, so
        /// even assigning 0 makes Write emit it; a field that was never set reads as 0.
        /// </summary>
        public int EventPoints {
            get {
                return this._eventPoints;
            }
            set {
                this.__isset.eventPoints = true;
                this._eventPoints = value;
            }
        }

        public int SkillCounter1 {
            get {
                return this._skillCounter1;
            }
            set {
                this.__isset.skillCounter1 = true;
                this._skillCounter1 = value;
            }
        }

        public int SkillCounter2 {
            get {
                return this._skillCounter2;
            }
            set {
                this.__isset.skillCounter2 = true;
                this._skillCounter2 = value;
            }
        }

        public int SkillCounter3 {
            get {
                return this._skillCounter3;
            }
            set {
                this.__isset.skillCounter3 = true;
                this._skillCounter3 = value;
            }
        }

        /// <summary>
        /// Optional field 23 and the grouping key of GetEnemySpawnBuckets; if never set, it reads
        /// as 0.
        /// </summary>
        public long BucketId {
            get {
                return this._bucketId;
            }
            set {
                this.__isset.bucketId = true;
                this._bucketId = value;
            }
        }

        /// <summary>
        /// Optional field 24, written as I32 when flagged.
        /// </summary>
        public int BucketWeight {
            get {
                return this._bucketWeight;
            }
            set {
                this.__isset.bucketWeight = true;
                this._bucketWeight = value;
            }
        }

        /// <summary>
        /// Reads fields until the Stop marker, matching each one by ID and wire type. A known ID
        /// with the wrong type, or an unknown ID, is skipped rather than failing. Required fields
        /// are tracked in local flags and checked after ReadStructEnd, while optional fields set
        /// their __isset flags through the property setters.
        /// </summary>
        public void Read(Thrift.Protocol.TProtocol iprot) {
            // One local flag per required field. A required field that arrived with the wrong type
            // is skipped and stays unflagged, so the checks at the end reject it.
            bool isset_id = false;
            bool isset_leaderId = false;
            bool isset_hideFlg = false;
            bool isset_bossFlg = false;
            bool isset_enClass1 = false;
            bool isset_enClass3 = false;
            bool isset_enClass2 = false;
            bool isset_enCaptureRate2 = false;
            bool isset_rareFlg = false;
            bool isset_tileId = false;
            bool isset_stageId = false;
            bool isset_enemyPartyProb = false;
            bool isset_enId3 = false;
            bool isset_enId2 = false;
            bool isset_enId1 = false;
            bool isset_enCaptureRate3 = false;
            bool isset_enCaptureRate1 = false;
            bool isset_moveType = false;
            iprot.ReadStructBegin();
            while (true) {
                Thrift.Protocol.TField field = iprot.ReadFieldBegin();
                // Stop ends the loop without a matching ReadFieldEnd.
                if (field.Type == Thrift.Protocol.TType.Stop) {
                    break;
                }
            switch (field.ID) {
            case 1:
                // Each case reads only when the wire type matches what Write emits for that ID. On
                // a mismatch, TProtocolUtil.Skip consumes the value by its own type so the stream
                // stays aligned.
                if (field.Type == Thrift.Protocol.TType.I64) {
                    this.Id = iprot.ReadI64();
                    isset_id = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 2:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.LeaderId = iprot.ReadI32();
                    isset_leaderId = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 3:
                if (field.Type == Thrift.Protocol.TType.Bool) {
                    this.HideFlg = iprot.ReadBool();
                    isset_hideFlg = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 4:
                if (field.Type == Thrift.Protocol.TType.Bool) {
                    this.BossFlg = iprot.ReadBool();
                    isset_bossFlg = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 5:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.EnClass1 = iprot.ReadI32();
                    isset_enClass1 = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 6:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.EnClass3 = iprot.ReadI32();
                    isset_enClass3 = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 7:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.EnClass2 = iprot.ReadI32();
                    isset_enClass2 = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 8:
                if (field.Type == Thrift.Protocol.TType.Double) {
                    this.EnCaptureRate2 = iprot.ReadDouble();
                    isset_enCaptureRate2 = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 9:
                if (field.Type == Thrift.Protocol.TType.Bool) {
                    this.RareFlg = iprot.ReadBool();
                    isset_rareFlg = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 10:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.TileId = iprot.ReadI32();
                    isset_tileId = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 11:
                if (field.Type == Thrift.Protocol.TType.I64) {
                    this.StageId = iprot.ReadI64();
                    isset_stageId = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 12:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.EnemyPartyProb = iprot.ReadI32();
                    isset_enemyPartyProb = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 13:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.EnId3 = iprot.ReadI32();
                    isset_enId3 = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 14:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.EnId2 = iprot.ReadI32();
                    isset_enId2 = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 15:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.EnId1 = iprot.ReadI32();
                    isset_enId1 = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 16:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.EnCaptureRate3 = iprot.ReadI32();
                    isset_enCaptureRate3 = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 17:
                if (field.Type == Thrift.Protocol.TType.Double) {
                    this.EnCaptureRate1 = iprot.ReadDouble();
                    isset_enCaptureRate1 = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 18:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.MoveType = iprot.ReadI32();
                    isset_moveType = true;
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            // Cases 19 to 24 are optional and have no local flag, so their absence is accepted and
            // their __isset flags stay as they were.
            case 19:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.EventPoints = iprot.ReadI32();
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 20:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.SkillCounter1 = iprot.ReadI32();
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 21:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.SkillCounter2 = iprot.ReadI32();
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 22:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.SkillCounter3 = iprot.ReadI32();
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 23:
                if (field.Type == Thrift.Protocol.TType.I64) {
                    this.BucketId = iprot.ReadI64();
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            case 24:
                if (field.Type == Thrift.Protocol.TType.I32) {
                    this.BucketWeight = iprot.ReadI32();
                } else {
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
            // Unknown IDs are skipped by type so that the next ReadFieldBegin starts at a field
            // boundary.
            default:
                Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
                // Called after every non-Stop field, whether its value was read or skipped.
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // Each missing required field throws INVALID_DATA without naming the field. Properties
            // read before the failure keep their new values on this instance.
            if (!isset_id) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_leaderId) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_hideFlg) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_bossFlg) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_enClass1) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_enClass3) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_enClass2) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_enCaptureRate2) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_rareFlg) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_tileId) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_stageId) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_enemyPartyProb) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_enId3) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_enId2) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_enId1) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_enCaptureRate3) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_enCaptureRate1) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
            if (!isset_moveType) {
                throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Writes the struct named EnemySpawn: the eighteen required fields in ID order, then each
        /// optional field whose __isset flag is true, then the Stop marker. A single TField
        /// instance is reused, with its Name, Type and ID overwritten before each WriteFieldBegin.
        /// </summary>
        public void Write(Thrift.Protocol.TProtocol oprot) {
            Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EnemySpawn");
            oprot.WriteStructBegin(struc);
            Thrift.Protocol.TField field = new Thrift.Protocol.TField();
            field.Name = "id";
            field.Type = Thrift.Protocol.TType.I64;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(this.Id);
            oprot.WriteFieldEnd();
            field.Name = "leaderId";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.LeaderId);
            oprot.WriteFieldEnd();
            field.Name = "hideFlg";
            field.Type = Thrift.Protocol.TType.Bool;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(this.HideFlg);
            oprot.WriteFieldEnd();
            field.Name = "bossFlg";
            field.Type = Thrift.Protocol.TType.Bool;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(this.BossFlg);
            oprot.WriteFieldEnd();
            field.Name = "enClass1";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.EnClass1);
            oprot.WriteFieldEnd();
            field.Name = "enClass3";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.EnClass3);
            oprot.WriteFieldEnd();
            field.Name = "enClass2";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.EnClass2);
            oprot.WriteFieldEnd();
            field.Name = "enCaptureRate2";
            field.Type = Thrift.Protocol.TType.Double;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            oprot.WriteDouble(this.EnCaptureRate2);
            oprot.WriteFieldEnd();
            field.Name = "rareFlg";
            field.Type = Thrift.Protocol.TType.Bool;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(this.RareFlg);
            oprot.WriteFieldEnd();
            field.Name = "tileId";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 10;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.TileId);
            oprot.WriteFieldEnd();
            field.Name = "stageId";
            field.Type = Thrift.Protocol.TType.I64;
            field.ID = 11;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(this.StageId);
            oprot.WriteFieldEnd();
            field.Name = "enemyPartyProb";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 12;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.EnemyPartyProb);
            oprot.WriteFieldEnd();
            field.Name = "enId3";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 13;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.EnId3);
            oprot.WriteFieldEnd();
            field.Name = "enId2";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 14;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.EnId2);
            oprot.WriteFieldEnd();
            field.Name = "enId1";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 15;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.EnId1);
            oprot.WriteFieldEnd();
            // Written as I32 while fields 8 and 17 are written as Double, matching the types Read
            // accepts for those IDs.
            field.Name = "enCaptureRate3";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 16;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.EnCaptureRate3);
            oprot.WriteFieldEnd();
            field.Name = "enCaptureRate1";
            field.Type = Thrift.Protocol.TType.Double;
            field.ID = 17;
            oprot.WriteFieldBegin(field);
            oprot.WriteDouble(this.EnCaptureRate1);
            oprot.WriteFieldEnd();
            field.Name = "moveType";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 18;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(this.MoveType);
            oprot.WriteFieldEnd();
            // Optional fields are gated on __isset rather than on their value, so a field assigned
            // 0 is written and a field never assigned is left out.
            if (this.__isset.eventPoints) {
                field.Name = "eventPoints";
                field.Type = Thrift.Protocol.TType.I32;
                field.ID = 19;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.EventPoints);
                oprot.WriteFieldEnd();
            }
            if (this.__isset.skillCounter1) {
                field.Name = "skillCounter1";
                field.Type = Thrift.Protocol.TType.I32;
                field.ID = 20;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.SkillCounter1);
                oprot.WriteFieldEnd();
            }
            if (this.__isset.skillCounter2) {
                field.Name = "skillCounter2";
                field.Type = Thrift.Protocol.TType.I32;
                field.ID = 21;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.SkillCounter2);
                oprot.WriteFieldEnd();
            }
            if (this.__isset.skillCounter3) {
                field.Name = "skillCounter3";
                field.Type = Thrift.Protocol.TType.I32;
                field.ID = 22;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.SkillCounter3);
                oprot.WriteFieldEnd();
            }
            if (this.__isset.bucketId) {
                field.Name = "bucketId";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 23;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(this.BucketId);
                oprot.WriteFieldEnd();
            }
            if (this.__isset.bucketWeight) {
                field.Name = "bucketWeight";
                field.Type = Thrift.Protocol.TType.I32;
                field.ID = 24;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(this.BucketWeight);
                oprot.WriteFieldEnd();
            }
            // The Stop marker ends the field list; Read loops until it sees it.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Lists every property in field-ID order, including optional ones whose __isset flag is
        /// false, which show as 0. IsRandomSpawn and RandomSpawnSharesValues are not included.
        /// Doubles are appended with the default formatting of StringBuilder, which follows the
        /// current culture.
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder __sb = new System.Text.StringBuilder("EnemySpawn(");
            __sb.Append("Id: ");
            __sb.Append(this.Id);
            __sb.Append(",LeaderId: ");
            __sb.Append(this.LeaderId);
            __sb.Append(",HideFlg: ");
            __sb.Append(this.HideFlg);
            __sb.Append(",BossFlg: ");
            __sb.Append(this.BossFlg);
            __sb.Append(",EnClass1: ");
            __sb.Append(this.EnClass1);
            __sb.Append(",EnClass3: ");
            __sb.Append(this.EnClass3);
            __sb.Append(",EnClass2: ");
            __sb.Append(this.EnClass2);
            __sb.Append(",EnCaptureRate2: ");
            __sb.Append(this.EnCaptureRate2);
            __sb.Append(",RareFlg: ");
            __sb.Append(this.RareFlg);
            __sb.Append(",TileId: ");
            __sb.Append(this.TileId);
            __sb.Append(",StageId: ");
            __sb.Append(this.StageId);
            __sb.Append(",EnemyPartyProb: ");
            __sb.Append(this.EnemyPartyProb);
            __sb.Append(",EnId3: ");
            __sb.Append(this.EnId3);
            __sb.Append(",EnId2: ");
            __sb.Append(this.EnId2);
            __sb.Append(",EnId1: ");
            __sb.Append(this.EnId1);
            __sb.Append(",EnCaptureRate3: ");
            __sb.Append(this.EnCaptureRate3);
            __sb.Append(",EnCaptureRate1: ");
            __sb.Append(this.EnCaptureRate1);
            __sb.Append(",MoveType: ");
            __sb.Append(this.MoveType);
            __sb.Append(",EventPoints: ");
            __sb.Append(this.EventPoints);
            __sb.Append(",SkillCounter1: ");
            __sb.Append(this.SkillCounter1);
            __sb.Append(",SkillCounter2: ");
            __sb.Append(this.SkillCounter2);
            __sb.Append(",SkillCounter3: ");
            __sb.Append(this.SkillCounter3);
            __sb.Append(",BucketId: ");
            __sb.Append(this.BucketId);
            __sb.Append(",BucketWeight: ");
            __sb.Append(this.BucketWeight);
            __sb.Append(")");
            return __sb.ToString();
        }

    }

}
