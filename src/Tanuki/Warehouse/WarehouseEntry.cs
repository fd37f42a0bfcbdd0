/*
 * Thrift struct pairing a checksum string (field 1) with a size stored as a 16-bit integer (field
 * 2), both required. Read accepts the fields in any order, skips unknown or mistyped ones, and
 * throws INVALID_DATA after the struct ends if either was not seen; Write emits checksum then
 * size.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Tanuki.Warehouse
{
	[Serializable]
	public class WarehouseEntry : TAbstractBase, TBase
	{
		public WarehouseEntry()
		{
		}
		
		public WarehouseEntry(string checksum, short size) : this()
		{
			this.Checksum = checksum;
			this.Size = size;
		}
		
		public string Checksum { get; set; }
		
		/// <summary>
		/// As a short the size ranges from -32768 to 32767.
		/// </summary>
		public short Size { get; set; }
		
		public void Read (TProtocol iprot)
		{
			bool isset_checksum = false;
			bool isset_size = false;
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
						if (field.Type == TType.String) {
							Checksum = iprot.ReadString();
							isset_checksum = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						// Only an I16 field is accepted; a wider integer under id 2 is skipped and
						// the read then fails.
						if (field.Type == TType.I16) {
							Size = iprot.ReadI16();
							isset_size = true;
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
			// Both flags start false on each call, so every Read needs both fields again, even on
			// a reused entry.
			if (!isset_checksum)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_size)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("WarehouseEntry");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "checksum";
			field.Type = TType.String;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(Checksum);
			oprot.WriteFieldEnd();
			field.Name = "size";
			field.Type = TType.I16;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI16(Size);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("WarehouseEntry(");
			__sb.Append("Checksum: ");
			__sb.Append(Checksum);
			__sb.Append(",Size: ");
			// For Checksum "abc" and Size 12 this yields "WarehouseEntry(Checksum: abc,Size: 12)".
			__sb.Append(Size);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
