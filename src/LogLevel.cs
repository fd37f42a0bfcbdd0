/// <summary>
/// Single-bit levels combine into masks, and every combination also sets bit 4, which no single
/// level uses.
/// </summary>
public enum LogLevel
{
	Debug = (1 << 0), Info = (1 << 1), Warning = (1 << 2), Error = (1 << 3), // combinations
	InfoProd = Info | Warning | (1 << 4), ALL = Debug | Info | Warning | Error | (1 << 4), Production = Info | Warning | Error | (1 << 4),
}
