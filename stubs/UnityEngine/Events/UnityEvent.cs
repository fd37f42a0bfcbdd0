// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent(<T..>), which keep
// the listeners added at run time and call them on Invoke (no persistent, inspector-set listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();

		internal void Add(Delegate d)
		{
			if (d != null)
			{
				listeners.Add(d);
			}
		}

		internal void Remove(Delegate d)
		{
			// Removes only the first equal delegate, so one added twice stays once; Unity's
			// RemoveListener takes off every call to the same target and method.
			listeners.Remove(d);
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			foreach (UnityAction d in listeners.ToArray())
			{
				d();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> d in listeners.ToArray())
			{
				d(arg0);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (UnityAction<T0, T1> d in listeners.ToArray())
			{
				d(arg0, arg1);
			}
		}
	}
}
