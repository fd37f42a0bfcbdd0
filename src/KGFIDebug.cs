using UnityEngine;

/// <summary>
/// Implement this interface to create your own debug log system.
/// </summary>
public interface KGFIDebug
{
	/// <summary>
	/// Returns the name of this logger.
	/// </summary>
	/// <returns>Returns the name of this logger.</returns>
	string GetName();

	/// <summary>
	/// Is called when a log wants to be logged in the logger.
	/// </summary>
	/// <param name="theLog">The log with all its informations.</param>
	void Log(KGFDebug.KGFDebugLog theLog);
	/// <summary>
	/// Overloads add a stack trace and then a source object to the logged entry.
	/// </summary>
	void Log(KGFeDebugLevel theLevel, string theCategory, string theMessage);
	void Log(KGFeDebugLevel theLevel, string theCategory, string theMessage, string theStackTrace);
	void Log(KGFeDebugLevel theLevel, string theCategory, string theMessage, string theStackTrace, MonoBehaviour theObject);
	/// <summary>
	/// The minimum level sets the lowest severity this logger accepts.
	/// </summary>
	void SetMinimumLogLevel(KGFeDebugLevel theLevel);
	KGFeDebugLevel GetMinimumLogLevel();
}
