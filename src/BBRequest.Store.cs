using System;
using System.Collections;

public partial class BBRequest
{
	/// <summary>
	/// The coroutine form of Post: runs until the answer has been handed to onComplete, for callers
	/// that StartCoroutine it.
	/// </summary>
	public static IEnumerator Post<T>(string path, string json, Action<T> onComplete) where T : class
	{
		bool done = false;
		Instance.Post<T>(path, json, response =>
		{
			done = true;
			if (onComplete != null)
			{
				onComplete(response);
			}
		});
		while (!done)
		{
			yield return null;
		}
	}
}
