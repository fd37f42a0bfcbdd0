/*
 * Thrift struct describing one folder of bundles: a path and a map from feature name to the bundle
 * file names under it, both required. BundleExists answers whether an AssetId's bundle is listed,
 * GetFullAssetList rebuilds AssetIds from every listed name, and Read and Write move the two
 * fields as field 1 (string) and field 2 (map of string lists), skipping unknown or mistyped
 * fields and throwing INVALID_DATA when either is absent.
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
	public class Folder : TAbstractBase, TBase
	{
		public Folder()
		{
		}
		
		public Folder(string path, Dictionary<string, List<string>> files) : this()
		{
			this.Path = path;
			this.Files = files;
		}
		
		public string Path { get; set; }
		
		public Dictionary<string, List<string>> Files { get; set; }
		
		public bool BundleExists(AssetId assetPath)
		{
			List<string> fileList;
			// Keys are matched exactly against the enum name, such as "CoreGame", by the
			// dictionary's default case-sensitive comparer.
			if(!Files.TryGetValue(assetPath.feature.ToString(), out fileList))
				return false;
			// The list entry must equal the lowercased result of Filename() on the path.
			return fileList.Contains(assetPath.fullPath.Filename().ToLower());
		}

		public AssetId[] GetFullAssetList()
		{
			List<AssetId> listOut = new List<AssetId>();
			foreach(var kvp in Files)
			{
				AssetId.Feature f = AssetId.Feature.CoreGame;
				// Keys parse case-insensitively here; a key naming no Feature drops its whole
				// list.
				if(!ParseUtility.TryParseEnum<AssetId.Feature>(kvp.Key, ref f))
					continue;
				
				foreach(string basename in kvp.Value)
					listOut.Add ( new AssetId { fullPath = Path + "/" + basename, feature = f } );
			}
			return listOut.ToArray();
		}

		public void Read (TProtocol iprot)
		{
			bool isset_path = false;
			bool isset_files = false;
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
							Path = iprot.ReadString();
							isset_path = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == TType.Map) {
							Files = new Dictionary<string, List<string>>();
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
								// A repeated key keeps the last list read.
								Files[_key2] = _val3;
							}
							iprot.ReadMapEnd();
							isset_files = true;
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
			// Both checks run after the struct end, so a missing field is reported only once the
			// whole struct is consumed.
			if (!isset_path)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_files)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("Folder");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "path";
			field.Type = TType.String;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			// Path is written first; Read accepts the two fields in either order.
			oprot.WriteString(Path);
			oprot.WriteFieldEnd();
			field.Name = "files";
			field.Type = TType.Map;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteMapBegin(new TMap(TType.String, TType.List, Files.Count));
				foreach (string _iter7 in Files.Keys)
				{
					oprot.WriteString(_iter7);
					{
						oprot.WriteListBegin(new TList(TType.String, Files[_iter7].Count));
						foreach (string _iter8 in Files[_iter7])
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
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Folder(");
			__sb.Append("Path: ");
			__sb.Append(Path);
			__sb.Append(",Files: ");
			__sb.Append(Files);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
