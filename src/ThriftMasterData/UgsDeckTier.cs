/*
 * Holds one deck tier row of master data with six required values, looks a row up by tier id in
 * the loaded master data, and converts rows to and from the Thrift protocol. Read and Write use
 * the same field ids (1 to 6) and types, so Read can take back what Write produced. Read fails
 * unless every field arrived with its expected type.
 */
using System;
using System.Linq;
using System.Text;
using Thrift.Protocol;

namespace ThriftMasterData
{
	[System.Serializable]
	public class UgsDeckTier : TAbstractBase, TBase
	{
		/// <summary>
		/// Scans the tier rows of the MasterData held by SuperNovaModelManager and returns the
		/// first whose TierId equals deckTierId, in the order Values enumerates them. Array.Find
		/// returns null when no row matches, so callers must handle a missing tier.
		/// </summary>
		public static UgsDeckTier GetTierByTierId(int deckTierId)
		{
			return Array.Find(BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>().UgsDeckTier.Values.ToArray(), delegate(UgsDeckTier deckTier)
			{
				return deckTier.TierId == deckTierId;
			});
		}

		public UgsDeckTier()
		{
		}

		public UgsDeckTier(int tierId, int startPower, string name, int energyCost, int gold, int epReward)
			: this()
		{
			TierId = tierId;
			StartPower = startPower;
			Name = name;
			EnergyCost = energyCost;
			Gold = gold;
			EpReward = epReward;
		}
		public int TierId { get; set; }

		public int StartPower { get; set; }

		public string Name { get; set; }

		public int EnergyCost { get; set; }

		public int Gold { get; set; }

		public int EpReward { get; set; }

		public void Read(TProtocol iprot)
		{
			// Each flag records that its field arrived with the expected type. The checks after
			// ReadStructEnd turn any unset flag into an error.
			bool isset_tierId = false;
			bool isset_startPower = false;
			bool isset_name = false;
			bool isset_energyCost = false;
			bool isset_gold = false;
			bool isset_epReward = false;
			iprot.ReadStructBegin();
			while (true)
			{
				TField field = iprot.ReadFieldBegin();
				if (field.Type == TType.Stop)
				{
					break;
				}
				// Fields may arrive in any order. A repeated id overwrites the earlier value, and
				// unknown ids are skipped so that data with extra fields still reads.
				switch (field.ID)
				{
				case 1:
					if (field.Type == TType.I32)
					{
						TierId = iprot.ReadI32();
						isset_tierId = true;
					}
					else
					{
						// A field with the right id but the wrong type is skipped without setting
						// its flag, so Read throws below. For example, a string sent as field 1
						// leaves isset_tierId false.
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.I32)
					{
						StartPower = iprot.ReadI32();
						isset_startPower = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == TType.String)
					{
						Name = iprot.ReadString();
						isset_name = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == TType.I32)
					{
						EnergyCost = iprot.ReadI32();
						isset_energyCost = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == TType.I32)
					{
						Gold = iprot.ReadI32();
						isset_gold = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 6:
					if (field.Type == TType.I32)
					{
						EpReward = iprot.ReadI32();
						isset_epReward = true;
					}
					else
					{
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
			// These checks run only after the whole struct is consumed, so the stream sits past
			// the struct when INVALID_DATA is thrown. Properties read before the failure keep
			// their new values.
			if (!isset_tierId)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_startPower)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_name)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_energyCost)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_gold)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_epReward)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
		}

		public void Write(TProtocol oprot)
		{
			TStruct struc = new TStruct("UgsDeckTier");
			oprot.WriteStructBegin(struc);
			// One TField is reused, with name, type and id all reset before each WriteFieldBegin.
			// The ids must match the case labels in Read.
			TField field = default(TField);
			field.Name = "tierId";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(TierId);
			oprot.WriteFieldEnd();
			field.Name = "startPower";
			field.Type = TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(StartPower);
			oprot.WriteFieldEnd();
			field.Name = "name";
			field.Type = TType.String;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Name);
			oprot.WriteFieldEnd();
			field.Name = "energyCost";
			field.Type = TType.I32;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(EnergyCost);
			oprot.WriteFieldEnd();
			field.Name = "gold";
			field.Type = TType.I32;
			field.ID = 5;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Gold);
			oprot.WriteFieldEnd();
			field.Name = "epReward";
			field.Type = TType.I32;
			field.ID = 6;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(EpReward);
			oprot.WriteFieldEnd();
			// The stop marker ends the field list, and Read's loop breaks on it.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder("UgsDeckTier(");
			builder.Append("TierId: ");
			builder.Append(TierId);
			builder.Append(",StartPower: ");
			builder.Append(StartPower);
			builder.Append(",Name: ");
			builder.Append(Name);
			builder.Append(",EnergyCost: ");
			builder.Append(EnergyCost);
			builder.Append(",Gold: ");
			builder.Append(Gold);
			builder.Append(",EpReward: ");
			builder.Append(EpReward);
			builder.Append(")");
			return builder.ToString();
		}
	}
}
