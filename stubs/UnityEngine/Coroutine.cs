// Stand-in for Unity's coroutines and yield instructions: a coroutine is a stack of iterators
// that the frame loop (Engine.cs) resumes once its current yield value is satisfied.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool IsReady(bool endOfFrame)
		{
			return !endOfFrame;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingOn;
		int resumeFrame;
		internal readonly IEnumerator Routine;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			Routine = routine;
			stack.Push(routine);
		}

		internal bool IsDone { get; private set; }

		internal void Stop()
		{
			IsDone = true;
			owner.coroutines.Remove(this);
		}

		internal override bool IsReady(bool endOfFrame)
		{
			return IsDone;
		}

		internal bool ReadyToResume(bool endOfFrame)
		{
			if (waitingOn is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame || Time.frameCount < resumeFrame)
			{
				return false;
			}
			if (waitingOn == null)
			{
				return true;
			}
			if (waitingOn is YieldInstruction y)
			{
				return y.IsReady(false);
			}
			if (waitingOn is CustomYieldInstruction c)
			{
				return !c.keepWaiting;
			}
			return true;
		}

		internal void Resume()
		{
			while (!IsDone)
			{
				if (!owner || owner.gameObject == null)
				{
					Stop();
					return;
				}
				var top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				var current = top.Current;
				if (current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitingOn = current;
				resumeFrame = Time.frameCount + 1;
				if (current is YieldInstruction y && !(current is WaitForEndOfFrame) && y.IsReady(false) && current is Coroutine)
				{
					continue;
				}
				return;
			}
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// This inherits the base check, so it resumes at the next frame's normal resume point; Unity
	/// resumes it after the next FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly float until;

		public WaitForSeconds(float seconds)
		{
			// The deadline is fixed when this is constructed, so a cached instance that is yielded
			// again no longer waits; in Unity the wait starts afresh each time it is yielded.
			until = Time.time + seconds;
		}

		internal override bool IsReady(bool endOfFrame)
		{
			return Time.time >= until;
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;

		public WaitForSecondsRealtime(float time)
		{
			until = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting
		{
			get { return Time.realtimeSinceStartup < until; }
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !predicate(); }
		}
	}

	public class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return predicate(); }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		readonly Action onComplete;

		public AsyncOperation()
		{
		}

		internal AsyncOperation(Action onComplete)
		{
			this.onComplete = onComplete;
		}

		public bool isDone { get; private set; }

		public float progress
		{
			// This gives only 0 or 1, and allowSceneActivation never holds it back; Unity reports
			// progress in between.
			get { return isDone ? 1f : 0f; }
		}

		public bool allowSceneActivation { get; set; } = true;

		public int priority { get; set; }

		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			onComplete?.Invoke();
			isDone = true;
			completed?.Invoke(this);
		}

		internal override bool IsReady(bool endOfFrame)
		{
			return isDone;
		}
	}
}
