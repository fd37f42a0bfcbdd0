using System.Collections;
using UnityEngine;

/// <summary>
/// Extension methods on the engine's classes used across the game. Partial: other members live
/// beside their callers' kin.
/// </summary>
public static partial class Extensions
{
	/// <summary>
	/// Starts every routine on owner at once; the returned coroutine finishes when all of them
	/// have finished.
	/// </summary>
	public static Coroutine StartCoroutineParallel(this MonoBehaviour owner, params IEnumerator[] routines)
	{
		var started = new Coroutine[routines.Length];
		for (int i = 0; i < routines.Length; i++)
		{
			started[i] = owner.StartCoroutine(routines[i]);
		}
		return owner.StartCoroutine(WaitAll(started));
	}

	private static IEnumerator WaitAll(Coroutine[] started)
	{
		foreach (Coroutine coroutine in started)
		{
			yield return coroutine;
		}
	}
}
