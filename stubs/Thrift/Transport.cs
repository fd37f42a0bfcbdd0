// Stand-in for Apache Thrift's transports (namespace Thrift.Transport): the TTransport base with
// ReadAll, a transport over a .NET Stream, and TMemoryBuffer over a byte array. Written from the
// callers' needs (reading and writing whole buffers), not from the library's source.
using System;
using System.IO;

namespace Thrift.Transport
{
	public class TTransportException : TException
	{
		public enum ExceptionType
		{
			Unknown,
			NotOpen,
			AlreadyOpen,
			TimedOut,
			EndOfFile,
		}

		public TTransportException(ExceptionType type, string message) : base(message)
		{
			Type = type;
		}

		public ExceptionType Type { get; }
	}

	public abstract class TTransport : IDisposable
	{
		public abstract bool IsOpen { get; }
		public abstract void Open();
		public abstract void Close();
		public abstract int Read(byte[] buf, int off, int len);
		public abstract void Write(byte[] buf, int off, int len);

		public virtual void Flush() { }

		public void Write(byte[] buf)
		{
			Write(buf, 0, buf.Length);
		}

		/// <summary>Reads exactly len bytes, or throws EndOfFile when the data ends first.</summary>
		public int ReadAll(byte[] buf, int off, int len)
		{
			int got = 0;
			while (got < len)
			{
				int n = Read(buf, off + got, len - got);
				if (n <= 0)
					throw new TTransportException(TTransportException.ExceptionType.EndOfFile, "Cannot read, remote side has closed");
				got += n;
			}
			return got;
		}

		public void Dispose()
		{
			Close();
		}
	}

	/// <summary>A transport that reads from one stream and writes to another (either may be null).</summary>
	public class TStreamTransport : TTransport
	{
		protected Stream inputStream;
		protected Stream outputStream;

		public TStreamTransport(Stream inputStream, Stream outputStream)
		{
			this.inputStream = inputStream;
			this.outputStream = outputStream;
		}

		public Stream InputStream => inputStream;
		public Stream OutputStream => outputStream;

		public override bool IsOpen => true;

		public override void Open() { }

		public override void Close()
		{
			inputStream?.Dispose();
			inputStream = null;
			outputStream?.Dispose();
			outputStream = null;
		}

		public override int Read(byte[] buf, int off, int len)
		{
			if (inputStream == null)
				throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot read from null inputstream");
			return inputStream.Read(buf, off, len);
		}

		public override void Write(byte[] buf, int off, int len)
		{
			if (outputStream == null)
				throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot write to null outputstream");
			outputStream.Write(buf, off, len);
		}

		public override void Flush()
		{
			outputStream?.Flush();
		}
	}

	/// <summary>An in-memory transport: reads from the bytes given, writes append to the buffer.</summary>
	public class TMemoryBuffer : TTransport
	{
		readonly MemoryStream stream;

		public TMemoryBuffer()
		{
			stream = new MemoryStream();
		}

		public TMemoryBuffer(byte[] buf)
		{
			stream = new MemoryStream();
			stream.Write(buf, 0, buf.Length);
			stream.Position = 0;
		}

		public override bool IsOpen => true;
		public override void Open() { }
		public override void Close() { }

		public override int Read(byte[] buf, int off, int len)
		{
			return stream.Read(buf, off, len);
		}

		public override void Write(byte[] buf, int off, int len)
		{
			stream.Write(buf, off, len);
		}

		public byte[] GetBuffer()
		{
			return stream.ToArray();
		}
	}
}
