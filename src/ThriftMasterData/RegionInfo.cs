/*
 * Holds one region entry of master data, keyed by the pair of region ID and difficulty, along with
 * the league ID it requires, and converts it to and from a Thrift struct. Get scans the MasterData
 * model held by SuperNovaModelManager for a matching entry. Read and Write use field IDs 1 to 3,
 * all 32-bit integers, and Read rejects input that is missing any of them.
 */
namespace ThriftMasterData
{

	/// <summary>
	/// Regionごとの情報
	/// </summary>
	[System.Serializable]
	public class RegionInfo : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
	{
		#region "public method"

		public RegionInfo()
		{
		}

		/// <summary>
		/// Sets all three fields that Read treats as required, so an object built here can go
		/// straight to Write.
		/// </summary>
		public RegionInfo(int regionId, int difficulty, int reqLeagueId) : this()
		{
			this.RegionId = regionId;
			this.Difficulty = difficulty;
			this.ReqLeagueId = reqLeagueId;
		}

		/// <summary>
		/// Linear scan that returns the first entry whose RegionId and Difficulty both match, or
		/// null when none does. For example, Get(3, 2) returns the entry with RegionId 3 and
		/// Difficulty 2. The int RegionId is widened to long for the comparison, so a regionId
		/// outside the int range never matches.
		/// </summary>
		public static RegionInfo Get(long regionId, int difficulty)
		{
			MasterData masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
			foreach (var regionInfo in masterData.RegionInfo)
			{
				if (regionInfo.RegionId == regionId && regionInfo.Difficulty == difficulty)
				{
					return regionInfo;
				}
			}
			return null;
		}
		#endregion


		#region "public field"

		/// <summary>
		/// Regionチャート
		/// </summary>
		public int RegionId { get; set; }

		/// <summary>
		/// 難易度
		/// </summary>
		public int Difficulty { get; set; }

		/// <summary>
		/// 必要リーグID
		/// </summary>
		public int ReqLeagueId { get; set; }
		#endregion

		public void Read(Thrift.Protocol.TProtocol iprot)
		{
			// Each flag records that its field arrived with the expected I32 type; a field sent
			// with another type is skipped and leaves its flag false.
			bool isset_regionId = false;
			bool isset_difficulty = false;
			bool isset_reqLeagueId = false;
			iprot.ReadStructBegin();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				// Stop marks the end of the struct's fields, which may arrive in any order.
				if (field.Type == Thrift.Protocol.TType.Stop)
				{
					break;
				}
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							this.RegionId = iprot.ReadI32();
							isset_regionId = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							this.Difficulty = iprot.ReadI32();
							isset_difficulty = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.I32)
						{
							this.ReqLeagueId = iprot.ReadI32();
							isset_reqLeagueId = true;
						}
						else
						{
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Unknown field IDs are skipped, so data carrying extra fields can still be
					// read.
					default:
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
                iprot.ReadFieldEnd();
			}
            iprot.ReadStructEnd();
			// These checks run only after the whole struct is consumed, so on failure the stream
			// is already past it and any properties read so far stay set on this object.
			if (!isset_regionId)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_difficulty)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
			if (!isset_reqLeagueId)
				throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
		}

		public void Write(Thrift.Protocol.TProtocol oprot)
		{
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("RegionInfo");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			field.Name = "regionId";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(RegionId);
			oprot.WriteFieldEnd();
			field.Name = "difficulty";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(Difficulty);
			oprot.WriteFieldEnd();
			field.Name = "reqLeagueId";
			field.Type = Thrift.Protocol.TType.I32;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(ReqLeagueId);
			oprot.WriteFieldEnd();
			// The stop marker is what ends Read's loop.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString()
		{
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("RegionInfo(");
			__sb.Append("RegionId: ");
			__sb.Append(RegionId);
			__sb.Append(",Difficulty: ");
			__sb.Append(Difficulty);
			__sb.Append(",ReqLeagueId: ");
			__sb.Append(ReqLeagueId);
			__sb.Append(")");
			return __sb.ToString();
		}
	}
}
