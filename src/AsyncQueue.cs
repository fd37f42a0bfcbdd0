/*
 * Runs a request queue on one background thread and hands finished responses back through a second
 * queue that Update drains, so callbacks run on whichever thread calls Update. Enqueue starts the
 * worker lazily. The worker exits when the pending queue is empty and clears its field under the
 * same lock, so the next Enqueue starts a new one. BaseRequest and BaseResponse are empty bases
 * used only by the type constraints.
 */
using System;
using System.Collections.Generic;
using System.Threading;

public class BaseRequest
{
}

public class BaseResponse
{
}

/// <summary>
/// A singleton that runs ProcessRequest for each queued request, one at a time, on a worker
/// thread, and hands each filled response to its callback on the main thread (in Update).
/// </summary>
public abstract class AsyncQueue<T, TRequest, TResponse> : Singleton<T>
	where T : class
	where TRequest : BaseRequest
	where TResponse : BaseResponse, new()
{
	private readonly Queue<KeyValuePair<TRequest, Action<TResponse>>> pending = new Queue<KeyValuePair<TRequest, Action<TResponse>>>();
	private readonly Queue<KeyValuePair<TResponse, Action<TResponse>>> done = new Queue<KeyValuePair<TResponse, Action<TResponse>>>();
	private Thread worker;

	protected abstract void ProcessRequest(TRequest request, TResponse response);

	public void Enqueue(TRequest request, Action<TResponse> callback)
	{
		// The worker check and Work's exit both happen under the pending lock, so a request is
		// never left queued with no worker running.
		lock (pending)
		{
			pending.Enqueue(new KeyValuePair<TRequest, Action<TResponse>>(request, callback));
			if (worker == null)
			{
				worker = new Thread(Work) { IsBackground = true, Name = typeof(T).Name };
				worker.Start();
			}
		}
	}

	private void Work()
	{
		while (true)
		{
			KeyValuePair<TRequest, Action<TResponse>> next;
			lock (pending)
			{
				if (pending.Count == 0)
				{
					worker = null;
					return;
				}
				next = pending.Dequeue();
			}

			// Each request gets a fresh response. If ProcessRequest throws, the error is logged
			// and the partly filled response is still delivered to the callback.
			var response = new TResponse();
			try
			{
				ProcessRequest(next.Key, response);
			}
			catch (Exception e)
			{
				Log.Error("{0}: {1}", typeof(T).Name, e);
			}

			lock (done)
			{
				done.Enqueue(new KeyValuePair<TResponse, Action<TResponse>>(response, next.Value));
			}
		}
	}

	protected virtual void Update()
	{
		while (true)
		{
			KeyValuePair<TResponse, Action<TResponse>> next;
			lock (done)
			{
				if (done.Count == 0)
					return;
				next = done.Dequeue();
			}
			// Callbacks run outside the done lock, so a callback that enqueues new work never
			// holds up the worker when it publishes results.
			if (next.Value != null)
				next.Value(next.Key);
		}
	}
}
