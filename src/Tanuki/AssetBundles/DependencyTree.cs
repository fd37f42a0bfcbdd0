/*
 * Thrift struct carrying a map from each string key to a list of strings, as required field 1.
 * Read walks fields until the Stop marker, fills the map only when field 1 has map type, skips
 * anything else, and throws INVALID_DATA if field 1 never arrived; Write emits the map with its
 * count followed by each key and its list.
 */
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Tanuki.AssetBundles
{
	[Serializable]
	public class DependencyTree : TAbstractBase, TBase
	{
		public DependencyTree()
		{
		}
		
		public DependencyTree(Dictionary<string, List<string>> tree) : this()
		{
			this.Tree = tree;
		}
		
		public Dictionary<string, List<string>> Tree { get; set; }
		
		public void Read (TProtocol iprot)
		{
			bool isset_tree = false;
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
						if (field.Type == TType.Map) {
							// A fresh dictionary replaces any earlier one, and a key repeated in
							// the data keeps its last list.
							Tree = new Dictionary<string, List<string>>();
							TMap _map0 = iprot.ReadMapBegin();
							for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
							{
								string _key2;
								List<string> _val3;
								_key2 = iprot.ReadString();
								{
									_val3 = new List<string>();
									TList _list4 = iprot.ReadListBegin();
									for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
									{
										string _elem6 = null;
										_elem6 = iprot.ReadString();
										_val3.Add(_elem6);
									}
									iprot.ReadListEnd();
								}
								Tree[_key2] = _val3;
							}
							iprot.ReadMapEnd();
							isset_tree = true;
						} else { 
							// Skipping a field 1 of the wrong type leaves isset_tree false, so the
							// read ends in the exception below.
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
			if (!isset_tree)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("DependencyTree");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "tree";
			field.Type = TType.Map;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			{
				// The count is taken from Tree, so Tree must be set before writing.
				oprot.WriteMapBegin(new TMap(TType.String, TType.List, Tree.Count));
				foreach (string _iter7 in Tree.Keys)
				{
					oprot.WriteString(_iter7);
					{
						oprot.WriteListBegin(new TList(TType.String, Tree[_iter7].Count));
						foreach (string _iter8 in Tree[_iter7])
						{
							oprot.WriteString(_iter8);
						}
						oprot.WriteListEnd();
					}
				}
				oprot.WriteMapEnd();
			}
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("DependencyTree(");
			__sb.Append("Tree: ");
			// Appending the dictionary prints its type name, not its entries.
			__sb.Append(Tree);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
