using System;

public partial class BBRequest
{
	/// <summary>
	/// A post whose answer nobody waits for (e.g. marking news read).
	/// </summary>
	public void Post<T>(string path, object postData) where T : class
	{
		Post<T>(path, postData, null);
	}

	/// <summary>
	/// A silent post shows no loading popup. retryDelay is the callers' wish for a network retry
	/// pause; the shared error handler's retry is used as for every request.
	/// </summary>
	public void Post<T>(string path, object postData, Action<T> onComplete, bool silent, int retryDelay) where T : class
	{
		Post<T>(path, postData, onComplete, !silent);
	}
}
