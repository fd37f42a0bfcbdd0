/*
 * Holds one tournament reward row (an id, a round, a rank, a reward id and an optional feature
 * value) and serializes it with Thrift. Presence of the optional value is tracked in
 * __isset.feature, which the Feature setter raises. Read calls that setter only when field 5
 * arrives as I32, and Write emits field 5 only when the flag is up, so an absent feature stays
 * absent through a read and write round trip. Read requires fields 1 to 4. GetRewardsForRound
 * picks one round's rows out of the loaded master data, sorted by id.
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
    [Serializable]
    public class TournamentReward : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
    {
        /// <summary>
        /// Backing value for Feature; it is 0 until something is set.
        /// </summary>
        private int _feature;

        /// <summary>
        /// Presence flags for optional fields; being a struct, it starts with every flag false, and
        /// since it is a public field, clearing it here drops Feature from Write.
        /// </summary>
        public Isset __isset;

        [Serializable]
        public struct Isset {
            public bool feature;
        }

        public TournamentReward() {
        }
        /// <summary>
        /// Leaves Feature unset, so Write emits only fields 1 to 4.
        /// </summary>
        public TournamentReward(int id, int roundId, int rank, int rewardId) : this() {
          this.Id = id;
          this.RoundId = roundId;
          this.Rank = rank;
          this.RewardId = rewardId;
        }

        /// <summary>
        /// Scans every reward row on each call and returns an empty list when the round has none.
        /// </summary>
        public static List<TournamentReward> GetRewardsForRound(int roundId)
        {
            List<TournamentReward> result = new List<TournamentReward>();
            foreach(TournamentReward tournamentReward in SuperNovaModelManager.Instance.Get<MasterData>().TournamentReward.Values)
            {
                if(tournamentReward.RoundId == roundId)
                {
                    result.Add(tournamentReward);
                }
            }

            // Subtraction sets the sign: ids 3 and 7 give -4, so 3 comes first; this holds while a
            // - b fits in an int.
            result.Sort(delegate(TournamentReward a, TournamentReward b)
                        { return a.Id - b.Id; } );

            return result;
        }

        public int Id { get; set; }

        public int RoundId { get; set; }

        public int Rank { get; set; }

        public int RewardId { get; set; }

        public int Feature
        {
            get { return _feature; }
            set
            {
                // Any assignment marks the field present, even 0, so Feature = 0 still makes Write
                // emit field 5.
                __isset.feature = true;
                _feature = value;
            }
        }

        public void Read(TProtocol iprot)
        {
            // Only the four required fields get local flags; Feature's presence lives in __isset.
            bool isset_id = false;
            bool isset_roundId = false;
            bool isset_rank = false;
            bool isset_rewardId = false;
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                {
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.I32) {
                            Id = iprot.ReadI32();
                            isset_id = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32) {
                            RoundId = iprot.ReadI32();
                            isset_roundId = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32) {
                            Rank = iprot.ReadI32();
                            isset_rank = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.I32) {
                            RewardId = iprot.ReadI32();
                            isset_rewardId = true;
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.I32) {
                            // Going through the setter raises __isset.feature, so a feature that
                            // was read is written back.
                            Feature = iprot.ReadI32();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Unknown ids are skipped, so newer data with extra fields still loads.
                    default:
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // The checks run after the whole struct is consumed; a missing id, round, rank or
            // reward id throws INVALID_DATA.
            if (!isset_id)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_roundId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_rank)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_rewardId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("TournamentReward");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "id";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Id);
            oprot.WriteFieldEnd();
            field.Name = "roundId";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(RoundId);
            oprot.WriteFieldEnd();
            field.Name = "rank";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Rank);
            oprot.WriteFieldEnd();
            field.Name = "rewardId";
            field.Type = TType.I32;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(RewardId);
            oprot.WriteFieldEnd();
            // A row built with the constructor writes four fields, and a row that has had Feature
            // assigned writes five.
            if (__isset.feature) {
                field.Name = "feature";
                field.Type = TType.I32;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(Feature);
                oprot.WriteFieldEnd();
            }
            // The Stop marker is what ends Read's field loop on the other side.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("TournamentReward(");
            sb.Append("Id: ");
            sb.Append(Id);
            sb.Append(",RoundId: ");
            sb.Append(RoundId);
            sb.Append(",Rank: ");
            sb.Append(Rank);
            sb.Append(",RewardId: ");
            sb.Append(RewardId);
            sb.Append(",Feature: ");
            // Printed whether or not it was set, so an unset feature shows as 0.
            sb.Append(Feature);
            sb.Append(")");
            return sb.ToString();
        }
    }

}
