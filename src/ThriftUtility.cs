using System;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Reads a Thrift struct from the bytes of a downloaded file (binary protocol).
/// </summary>
public static class ThriftUtility
{
	public enum SecureMode
	{
		Default,
	}

	/// <summary>
	/// Reads value from bytes; answers null, or the error naming the file (value is then null).
	/// </summary>
	public static string Load<T>(byte[] bytes, string name, out T value, SecureMode mode) where T : class, TBase, new()
	{
		value = null;
		if (bytes == null || bytes.Length == 0)
		{
			return string.Format("{0} is empty", name);
		}
		try
		{
			T read = new T();
			read.Read(new TBinaryProtocol(new TMemoryBuffer(bytes)));
			value = read;
			return null;
		}
		catch (Exception e)
		{
			return string.Format("{0} could not be read: {1}", name, e.Message);
		}
	}
}
