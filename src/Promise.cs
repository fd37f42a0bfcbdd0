//  Promise allows event-style callback routines to be written inline instead of polling

using UnityEngine;

using System.Collections;

using BridaFen;

/// <summary>
/// Result holder read by waiters; only a subclass such as Promise can complete it, through the
/// protected Done.
/// </summary>
public class Future<T>
{
	public bool                 isDone;
	public System.Exception     error;
	public T                    value;

	public delegate void DoneProc(Future<T> promise);
	protected DoneProc          doneProc;

	protected Future()
	{
	}
	
	public bool isError
	{
		get { return error != null; }
	}
	
	//  IEnumerator implementation
	public IEnumerator WaitForCompletion()
	{
		while(!isDone)
			yield return null;
	}

	/// <summary>
	/// Only one callback is kept, and registering on a future that is already finished runs the
	/// callback at once.
	/// </summary>
	public void SetDoneProc(DoneProc proc)
	{
		doneProc = proc;
		if(isDone)
			doneProc(this);
	}

	protected void Done()
	{
		isDone = true;
		
		if(doneProc != null)
			doneProc(this);
	}
}

public class Promise<T> : Future<T>
{
	/// <summary>
	/// When set, every outcome is logged at debug level with this prefix.
	/// </summary>
	public string logString;

	public Promise()
	{}
	
	public Future<T> Succeed(T value)
	{
		if (logString != null)
			Log.Debug("{0} Succeed({1})", logString, value);
		this.value = value;
		Done();
		return this;
	}

	public Future<T> Fail(System.Exception e)
	{
		if (logString != null)
			Log.Debug("{0} Fail({1})", logString, e);
		// A null exception is replaced so isError still reports the failure.
		this.error = e ?? new System.ApplicationException("Fail with no exception");
		Done();
		return this;
	}

	public Future<T> Fail(string errorFormat, params object[] args)
	{
		// The message is formatted before anything else, so a bad format string throws before the
		// promise completes.
		string msg = string.Format (errorFormat, args);
		if (logString != null)
			Log.Debug("{0} Fail({1})", logString, msg);
		this.error = new System.ApplicationException(msg);
		Done();
		return this;
	}

	public Future<T> Fail<X>(Future<X> internalPromise)
	{
		// Passes on the inner future's error object itself.
		this.error = internalPromise.error;
		if (logString != null) {
			Log.Debug("{0} Fail({1})", logString, this.error);
		}
		Done();
		return this;
	}
}
