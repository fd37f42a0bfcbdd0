using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs queued actions on the main thread, in Update, in the order they were queued. Do may be
/// called from any thread (SupernovaRequest calls it from network threads). The singleton also
/// hosts coroutines that must outlive a scene.
/// </summary>
public class WorkQueue : Singleton<WorkQueue>
{
	private static readonly Queue<Action> queue = new Queue<Action>();

	/// <summary>
	/// Queues work for the main thread.
	/// </summary>
	public static void Do(Action work)
	{
		if (work == null)
		{
			throw new ArgumentNullException("work");
		}
		lock (queue)
		{
			queue.Enqueue(work);
		}
	}

	/// <summary>
	/// Queues a callback for the main thread; it is given null.
	/// </summary>
	public static void Do(Action<object> onDone)
	{
		Do(null, onDone);
	}

	/// <summary>
	/// Queues work for the main thread; its result is handed to onDone right after it.
	/// </summary>
	public static void Do(Func<object> work, Action<object> onDone)
	{
		Do(() =>
		{
			object result = work != null ? work() : null;
			if (onDone != null)
			{
				onDone(result);
			}
		});
	}

	void Update()
	{
		Action[] actions;
		lock (queue)
		{
			if (queue.Count == 0)
			{
				return;
			}
			actions = queue.ToArray();
			queue.Clear();
		}

		// One failing action is logged and does not stop the rest.
		foreach (Action action in actions)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
			}
		}
	}
}
