/// <summary>
/// Defines the debug level.
/// </summary>
public enum KGFeDebugLevel
{
	/// <summary>
	/// Values rise with severity, so eAll as a minimum accepts every level and eOff accepts none.
	/// </summary>
	eAll,
	eDebug,
	eInfo,
	eWarning,
	eError,
	eFatal,
	eOff
}
