/*
 * Serializes a record of two 32-bit integers to and from a Thrift protocol. Read and Write use the
 * same field IDs, 1 for TrainMult and 2 for Rarity, so a struct written by Write reads back with
 * Read. ToString gives a readable form of both values.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftMasterData
{
    [Serializable]
    public class TrainingCost : TAbstractBase, TBase {
        public TrainingCost() {
        }

        /// <summary>
        /// Sets both values, which Read requires to be present on the wire.
        /// </summary>
        public TrainingCost(int trainMult, int rarity) : this() {
          this.TrainMult = trainMult;
          this.Rarity = rarity;
        }

        public int TrainMult { get; set; }

        public int Rarity { get; set; }

        /// <summary>
        /// Reads fields until the Stop marker. A known ID with a type other than I32 is skipped
        /// rather than failing, and so is any other ID. After the struct ends, a missing TrainMult
        /// or Rarity raises TProtocolException with INVALID_DATA. For example, a stream that holds
        /// only field 2 fails on the first check.
        /// </summary>
        public void Read (TProtocol iprot) {
          bool isset_trainMult = false;
          bool isset_rarity = false;
          TField field;
          iprot.ReadStructBegin();
          while (true)
          {
            field = iprot.ReadFieldBegin();
            if (field.Type == TType.Stop) { 
              break;
            }
            switch (field.ID)
            {
              case 1:
                if (field.Type == TType.I32) {
                  TrainMult = iprot.ReadI32();
                  isset_trainMult = true;
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              case 2:
                if (field.Type == TType.I32) {
                  Rarity = iprot.ReadI32();
                  isset_rarity = true;
                } else { 
                  TProtocolUtil.Skip(iprot, field.Type);
                }
                break;
              default: 
                TProtocolUtil.Skip(iprot, field.Type);
                break;
            }
            iprot.ReadFieldEnd();
          }
          iprot.ReadStructEnd();
          // These checks run only after ReadStructEnd, so the whole struct has been consumed
          // before the exception is thrown.
          if (!isset_trainMult)
            throw new TProtocolException(TProtocolException.INVALID_DATA);
          if (!isset_rarity)
            throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Always writes both fields, since there are no isset flags to consult. The names, IDs and
        /// types here must stay in step with Read.
        /// </summary>
        public void Write(TProtocol oprot) {
          TStruct struc = new TStruct("TrainingCost");
          oprot.WriteStructBegin(struc);
          TField field = new TField();
          field.Name = "trainMult";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(TrainMult);
          oprot.WriteFieldEnd();
          field.Name = "rarity";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Rarity);
          oprot.WriteFieldEnd();
          oprot.WriteFieldStop();
          oprot.WriteStructEnd();
        }

        public override string ToString() {
          StringBuilder __sb = new StringBuilder("TrainingCost(");
          __sb.Append("TrainMult: ");
          __sb.Append(TrainMult);
          __sb.Append(",Rarity: ");
          __sb.Append(Rarity);
          __sb.Append(")");
          return __sb.ToString();
        }

    }
}
