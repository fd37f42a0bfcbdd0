/*
 * A named, disposable context that runs coroutines with an optional Exception callback, plus a
 * factory that creates contexts by name.
 */
using System;
using System.Collections;

using UnityEngine;

namespace BridaFen.Concurrency
{
	public interface IConcurrencyContext : IDisposable
	{
		string Name { get; }

		void StartCoroutine(IEnumerator coroutine, Action<Exception> callback = null);
	}

	public interface IConcurrencyContextFactory
	{
		IConcurrencyContext Create(string name);
	}
}
