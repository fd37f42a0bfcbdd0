/*
 * Holds one master data row pairing a PvP league id with an item id and an item cost, and looks up
 * that cost from the loaded master data. It also converts rows to and from the Thrift protocol
 * with three required I32 fields, whose ids 1 to 3 match between Read and Write.
 */
using System.Text;
using Thrift.Protocol;

namespace ThriftMasterData
{
	[System.Serializable]
	public class UgsSearchCost : TAbstractBase, TBase
	{
		/// <summary>
		/// Returns the ItemCost of the first row whose PvpLeagueId matches, in the order Values
		/// enumerates them. With no match it returns 0, so a league without a row looks the same as
		/// one costing 0. For example, an absent league 7 gives 0.
		/// </summary>
		public static int GetCostForLeague(int pvpLeagueId)
		{
			foreach (UgsSearchCost ugsSearchCost in BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>().UgsSearchCost.Values)
			{
				if (ugsSearchCost.PvpLeagueId == pvpLeagueId)
				{
					return ugsSearchCost.ItemCost;
				}
			}
			return 0;
		}

		public UgsSearchCost()
		{
		}

		public UgsSearchCost(int pvpLeagueId, int itemId, int itemCost)
			: this()
		{
			PvpLeagueId = pvpLeagueId;
			ItemId = itemId;
			ItemCost = itemCost;
		}
		public int PvpLeagueId { get; set; }

		public int ItemId { get; set; }

		public int ItemCost { get; set; }

		public void Read(TProtocol iprot)
		{
			bool isset_pvpLeagueId = false;
			bool isset_itemId = false;
			bool isset_itemCost = false;
			iprot.ReadStructBegin();
			while (true)
			{
				TField field = iprot.ReadFieldBegin();
				if (field.Type == TType.Stop)
				{
					break;
				}
				// Fields with the wrong type or an unknown id are skipped, and a repeated id
				// overwrites the earlier value. After ReadStructEnd, any of the three fields not
				// read as I32 raises INVALID_DATA.
				switch (field.ID)
				{
				case 1:
					if (field.Type == TType.I32)
					{
						PvpLeagueId = iprot.ReadI32();
						isset_pvpLeagueId = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.I32)
					{
						ItemId = iprot.ReadI32();
						isset_itemId = true;
					}
					else
					{
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == TType.I32)
					{
						ItemCost = iprot.ReadI32();
						isset_itemCost = true;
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
			if (!isset_pvpLeagueId)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_itemId)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_itemCost)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
		}

		public void Write(TProtocol oprot)
		{
			TStruct struc = new TStruct("UgsSearchCost");
			oprot.WriteStructBegin(struc);
			// The reused TField gets its name, type and id set before each write. Changing an id
			// here without changing the matching case in Read breaks round trips.
			TField field = default(TField);
			field.Name = "pvpLeagueId";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(PvpLeagueId);
			oprot.WriteFieldEnd();
			field.Name = "itemId";
			field.Type = TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(ItemId);
			oprot.WriteFieldEnd();
			field.Name = "itemCost";
			field.Type = TType.I32;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(ItemCost);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder("UgsSearchCost(");
			builder.Append("PvpLeagueId: ");
			builder.Append(PvpLeagueId);
			builder.Append(",ItemId: ");
			builder.Append(ItemId);
			builder.Append(",ItemCost: ");
			builder.Append(ItemCost);
			builder.Append(")");
			return builder.ToString();
		}
	}
}
