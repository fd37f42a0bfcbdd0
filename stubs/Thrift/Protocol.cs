// Stand-in for the old synchronous Apache Thrift C# runtime (namespace Thrift.Protocol): the
// interfaces the generated structs implement, the abstract protocol they read and write through,
// the header values (TField, TStruct, TList, TSet, TMap, TMessage), TType and TProtocolUtil.Skip.
// Written from the callers and the Thrift type system, not from the library's source.
using System;
using Thrift.Transport;

namespace Thrift
{
	/// <summary>Base of the errors the runtime throws.</summary>
	public class TException : Exception
	{
		public TException() { }
		public TException(string message) : base(message) { }
	}
}

namespace Thrift.Protocol
{
	/// <summary>A struct that can write itself.</summary>
	public interface TAbstractBase
	{
		void Write(TProtocol oprot);
	}

	/// <summary>A struct that can also read itself.</summary>
	public interface TBase : TAbstractBase
	{
		void Read(TProtocol iprot);
	}

	/// <summary>Type codes of the Thrift wire format.</summary>
	public enum TType : byte
	{
		Stop = 0,
		Void = 1,
		Bool = 2,
		Byte = 3,
		Double = 4,
		I16 = 6,
		I32 = 8,
		I64 = 10,
		String = 11,
		Struct = 12,
		Map = 13,
		Set = 14,
		List = 15,
	}

	public enum TMessageType
	{
		Call = 1,
		Reply = 2,
		Exception = 3,
		Oneway = 4,
	}

	public struct TField
	{
		public TField(string name, TType type, short id)
		{
			Name = name;
			Type = type;
			ID = id;
		}

		public string Name { get; set; }
		public TType Type { get; set; }
		public short ID { get; set; }
	}

	public struct TStruct
	{
		public TStruct(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
	}

	public struct TList
	{
		public TList(TType elementType, int count)
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }
		public int Count { get; set; }
	}

	public struct TSet
	{
		public TSet(TType elementType, int count)
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }
		public int Count { get; set; }
	}

	public struct TMap
	{
		public TMap(TType keyType, TType valueType, int count)
		{
			KeyType = keyType;
			ValueType = valueType;
			Count = count;
		}

		public TType KeyType { get; set; }
		public TType ValueType { get; set; }
		public int Count { get; set; }
	}

	public struct TMessage
	{
		public TMessage(string name, TMessageType type, int seqID)
		{
			Name = name;
			Type = type;
			SeqID = seqID;
		}

		public string Name { get; set; }
		public TMessageType Type { get; set; }
		public int SeqID { get; set; }
	}

	public class TProtocolException : TException
	{
		public const int UNKNOWN = 0;
		public const int INVALID_DATA = 1;
		public const int NEGATIVE_SIZE = 2;
		public const int SIZE_LIMIT = 3;
		public const int BAD_VERSION = 4;
		public const int NOT_IMPLEMENTED = 5;
		public const int DEPTH_LIMIT = 6;

		public TProtocolException() { }

		public TProtocolException(int type) : base("Thrift protocol error " + type)
		{
			Type = type;
		}

		public TProtocolException(int type, string message) : base(message)
		{
			Type = type;
		}

		public int Type { get; }
	}

	/// <summary>Reads and writes Thrift values on a transport; the encoding is the subclass's.</summary>
	public abstract class TProtocol
	{
		protected TProtocol(TTransport trans)
		{
			Transport = trans;
		}

		public TTransport Transport { get; }

		public abstract void WriteMessageBegin(TMessage message);
		public abstract void WriteMessageEnd();
		public abstract void WriteStructBegin(TStruct struc);
		public abstract void WriteStructEnd();
		public abstract void WriteFieldBegin(TField field);
		public abstract void WriteFieldEnd();
		public abstract void WriteFieldStop();
		public abstract void WriteMapBegin(TMap map);
		public abstract void WriteMapEnd();
		public abstract void WriteListBegin(TList list);
		public abstract void WriteListEnd();
		public abstract void WriteSetBegin(TSet set);
		public abstract void WriteSetEnd();
		public abstract void WriteBool(bool b);
		public abstract void WriteByte(sbyte b);
		public abstract void WriteI16(short i16);
		public abstract void WriteI32(int i32);
		public abstract void WriteI64(long i64);
		public abstract void WriteDouble(double d);
		public abstract void WriteBinary(byte[] b);

		public virtual void WriteString(string s)
		{
			WriteBinary(System.Text.Encoding.UTF8.GetBytes(s));
		}

		public abstract TMessage ReadMessageBegin();
		public abstract void ReadMessageEnd();
		public abstract TStruct ReadStructBegin();
		public abstract void ReadStructEnd();
		public abstract TField ReadFieldBegin();
		public abstract void ReadFieldEnd();
		public abstract TMap ReadMapBegin();
		public abstract void ReadMapEnd();
		public abstract TList ReadListBegin();
		public abstract void ReadListEnd();
		public abstract TSet ReadSetBegin();
		public abstract void ReadSetEnd();
		public abstract bool ReadBool();
		public abstract sbyte ReadByte();
		public abstract short ReadI16();
		public abstract int ReadI32();
		public abstract long ReadI64();
		public abstract double ReadDouble();
		public abstract byte[] ReadBinary();

		public virtual string ReadString()
		{
			return System.Text.Encoding.UTF8.GetString(ReadBinary());
		}
	}

	public static class TProtocolUtil
	{
		/// <summary>Nesting deeper than this is taken as bad data rather than followed.</summary>
		public const int MaxSkipDepth = 64;

		/// <summary>Reads past one value of the given type, whatever it holds.</summary>
		public static void Skip(TProtocol prot, TType type)
		{
			// The depth limit here is a fixed 64 levels, passed down as a count for each Skip
			// call. The Thrift runtime instead counts depth on the protocol itself, through
			// IncrementRecursionDepth, against the protocol's RecursionLimit, which defaults to 64
			// and which a caller can change. This stub's TProtocol has no such limit or counter,
			// so the only nesting check is the one made inside Skip.
			Skip(prot, type, MaxSkipDepth);
		}

		static void Skip(TProtocol prot, TType type, int depth)
		{
			if (depth <= 0)
				throw new TProtocolException(TProtocolException.DEPTH_LIMIT);
			switch (type)
			{
				case TType.Bool: prot.ReadBool(); break;
				case TType.Byte: prot.ReadByte(); break;
				case TType.I16: prot.ReadI16(); break;
				case TType.I32: prot.ReadI32(); break;
				case TType.I64: prot.ReadI64(); break;
				case TType.Double: prot.ReadDouble(); break;
				case TType.String: prot.ReadBinary(); break;
				case TType.Struct:
					prot.ReadStructBegin();
					while (true)
					{
						TField field = prot.ReadFieldBegin();
						if (field.Type == TType.Stop)
							break;
						Skip(prot, field.Type, depth - 1);
						prot.ReadFieldEnd();
					}
					prot.ReadStructEnd();
					break;
				case TType.Map:
					TMap map = prot.ReadMapBegin();
					for (int i = 0; i < map.Count; i++)
					{
						Skip(prot, map.KeyType, depth - 1);
						Skip(prot, map.ValueType, depth - 1);
					}
					prot.ReadMapEnd();
					break;
				case TType.Set:
					TSet set = prot.ReadSetBegin();
					for (int i = 0; i < set.Count; i++)
						Skip(prot, set.ElementType, depth - 1);
					prot.ReadSetEnd();
					break;
				case TType.List:
					TList list = prot.ReadListBegin();
					for (int i = 0; i < list.Count; i++)
						Skip(prot, list.ElementType, depth - 1);
					prot.ReadListEnd();
					break;
				default:
					throw new TProtocolException(TProtocolException.INVALID_DATA, "Unknown type " + (int)type);
			}
		}
	}
}
