/*
 * Thrift struct holding a required list of WarehouseEntry records as field 1. Read creates one
 * entry per list element and lets the entry's own Read consume its struct, so the outer and inner
 * reads share one protocol position; Write mirrors this, writing a struct list header sized by
 * Index.Count and then each entry in order.
 */
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using Tanuki.Warehouse;

namespace Tanuki.Warehouse
{
	[Serializable]
	public class WarehouseDownloads : TAbstractBase, TBase
	{
		public WarehouseDownloads()
		{
		}
		
		public WarehouseDownloads(List<WarehouseEntry> index) : this()
		{
			this.Index = index;
		}
		
		public List<WarehouseEntry> Index { get; set; }
		
		public void Read (TProtocol iprot)
		{
			bool isset_index = false;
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
						if (field.Type == TType.List) {
							// A fresh list replaces any earlier one; element order follows the
							// data.
							Index = new List<WarehouseEntry>();
							TList _list32 = iprot.ReadListBegin();
							for( int _i33 = 0; _i33 < _list32.Count; ++_i33)
							{
								WarehouseEntry _elem34 = null;
								_elem34 = new WarehouseEntry();
								_elem34.Read(iprot);
								Index.Add(_elem34);
							}
							iprot.ReadListEnd();
							isset_index = true;
						} else { 
							// A field 1 of another type is skipped, so Read then throws
							// INVALID_DATA.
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
			if (!isset_index)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("WarehouseDownloads");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "index";
			field.Type = TType.List;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			{
				// Index must be non-null here, since its Count sizes the header.
				oprot.WriteListBegin(new TList(TType.Struct, Index.Count));
				foreach (WarehouseEntry _iter35 in Index)
				{
					_iter35.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("WarehouseDownloads(");
			__sb.Append("Index: ");
			// Appending the list prints its type name, not the entries.
			__sb.Append(Index);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
