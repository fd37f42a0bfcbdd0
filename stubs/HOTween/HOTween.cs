// Stand-in for HOTween (Holoville.HOTween 1.x): tweens fields and properties of any object by name
// through reflection. A hidden driver component steps the tweens every frame; each tween reaches its
// end value after its duration and then calls its OnComplete callback.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInCubic,
		EaseOutCubic,
		EaseInOutCubic,
		EaseInQuart,
		EaseOutQuart,
		EaseInOutQuart,
		EaseInQuint,
		EaseOutQuint,
		EaseInOutQuint,
		EaseInExpo,
		EaseOutExpo,
		EaseInOutExpo,
		EaseInCirc,
		EaseOutCirc,
		EaseInOutCirc,
		EaseInElastic,
		EaseOutElastic,
		EaseInOutElastic,
		EaseInBack,
		EaseOutBack,
		EaseInOutBack,
		EaseInBounce,
		EaseOutBounce,
		EaseInOutBounce,
		AnimationCurve,
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental,
	}

	public class TweenParms
	{
		internal class PropDef
		{
			public string name;
			public object value;
			public bool relative;
		}

		internal readonly List<PropDef> props = new List<PropDef>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float delay;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endVal)
		{
			return Prop(propName, endVal, false);
		}

		public TweenParms Prop(string propName, object endVal, bool isRelative)
		{
			props.Add(new PropDef { name = propName, value = endVal, relative = isRelative });
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}
	}

	public class Tweener
	{
		class Channel
		{
			public Action<object> set;
			public object from;
			public object to;
		}

		readonly List<Channel> channels = new List<Channel>();
		readonly TweenDelegate.TweenCallback onComplete;
		readonly EaseType ease;
		readonly float duration;
		readonly float shakeAmplitude;
		readonly float shakePeriod;
		readonly bool shake;
		float delayLeft;
		float elapsed;

		public object target { get; private set; }
		public bool isComplete { get; private set; }
		public bool destroyed { get; private set; }
		public bool isPaused { get; private set; }

		internal Tweener(object target, float duration, TweenParms parms, bool shake, float amplitude, float period)
		{
			this.target = target;
			this.duration = duration;
			this.shake = shake;
			shakeAmplitude = amplitude;
			shakePeriod = period;
			ease = parms.ease;
			delayLeft = parms.delay;
			onComplete = parms.onComplete;
			foreach (var p in parms.props)
			{
				var ch = Bind(target, p);
				if (ch != null)
				{
					channels.Add(ch);
				}
			}
		}

		static Channel Bind(object target, TweenParms.PropDef p)
		{
			if (target == null)
			{
				return null;
			}
			var type = target.GetType();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			Func<object> get = null;
			Action<object> set = null;
			Type valueType = null;
			var prop = type.GetProperty(p.name, flags);
			if (prop != null && prop.CanRead && prop.CanWrite)
			{
				get = () => prop.GetValue(target);
				set = v => prop.SetValue(target, v);
				valueType = prop.PropertyType;
			}
			else
			{
				var field = type.GetField(p.name, flags);
				if (field == null)
				{
					Debug.LogWarning("HOTween: " + type.Name + " has no property '" + p.name + "'");
					return null;
				}
				get = () => field.GetValue(target);
				set = v => field.SetValue(target, v);
				valueType = field.FieldType;
			}
			object from = get();
			object to = p.value;
			if (valueType == typeof(Quaternion))
			{
				// Rotations are tweened as euler angles, as HOTween accepts a Vector3 for them.
				var inner = set;
				set = v => inner(Quaternion.Euler((Vector3)v));
				from = ((Quaternion)from).eulerAngles;
				if (to is Quaternion q)
				{
					to = q.eulerAngles;
				}
				valueType = typeof(Vector3);
			}
			to = Convert(to, valueType);
			if (p.relative)
			{
				to = Lerp(from, to, 1f, true);
			}
			return new Channel { set = set, from = from, to = to };
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			if (type == typeof(float) || type == typeof(int) || type == typeof(double) || type == typeof(long))
			{
				return System.Convert.ChangeType(value, type);
			}
			if (type == typeof(Vector3) && value is Vector2 v2)
			{
				return (Vector3)v2;
			}
			if (type == typeof(Vector2) && value is Vector3 v3)
			{
				return (Vector2)v3;
			}
			return value;
		}

		/// <summary>from + (to - from) * t; with add, from + to.</summary>
		static object Lerp(object from, object to, float t, bool add = false)
		{
			switch (from)
			{
				case float f:
					return add ? f + (float)to : f + ((float)to - f) * t;
				case int i:
					return add ? i + (int)to : (int)Math.Round(i + ((int)to - i) * t);
				case double d:
					return add ? d + (double)to : d + ((double)to - d) * t;
				case Vector3 a:
					return add ? a + (Vector3)to : a + ((Vector3)to - a) * t;
				case Vector2 b:
					return add ? b + (Vector2)to : b + ((Vector2)to - b) * t;
				case Color c:
					return add ? c + (Color)to : c + ((Color)to - c) * t;
			}
			return t >= 1f || add ? to : from;
		}

		internal void Step(float dt)
		{
			if (isComplete || destroyed || isPaused)
			{
				return;
			}
			if (target is UnityEngine.Object uo && uo == null)
			{
				Kill();
				return;
			}
			if (delayLeft > 0f)
			{
				delayLeft -= dt;
				if (delayLeft > 0f)
				{
					return;
				}
				dt = -delayLeft;
			}
			elapsed += dt;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			Apply(t);
			if (t >= 1f)
			{
				isComplete = true;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}

		void Apply(float t)
		{
			foreach (var ch in channels)
			{
				if (shake)
				{
					// Shakes from the given value back to the current one, with decaying swings.
					float swing = t >= 1f ? 0f : (float)(Math.Exp(-5.0 * t) * Math.Cos(2 * Math.PI * t * duration / Math.Max(shakePeriod, 0.01f)));
					ch.set(Lerp(ch.from, ch.to, swing));
				}
				else
				{
					ch.set(Lerp(ch.from, ch.to, Eased(t)));
				}
			}
		}

		float Eased(float t)
		{
			if (t <= 0f || t >= 1f)
			{
				return t;
			}
			double u = 1 - t;
			switch (ease)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseOutQuad: return (float)(1 - u * u);
				case EaseType.EaseInCubic: return t * t * t;
				case EaseType.EaseOutCubic: return (float)(1 - u * u * u);
				case EaseType.EaseInQuint: return t * t * t * t * t;
				case EaseType.EaseOutQuint: return (float)(1 - u * u * u * u * u);
				case EaseType.EaseInCirc: return (float)(1 - Math.Sqrt(1 - t * t));
				case EaseType.EaseOutCirc: return (float)Math.Sqrt(1 - u * u);
				case EaseType.EaseInSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
				case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
				case EaseType.EaseOutBack:
					const double s = 1.70158;
					return (float)(1 + (s + 1) * Math.Pow(t - 1, 3) + s * Math.Pow(t - 1, 2));
				case EaseType.EaseInBack:
					const double k = 1.70158;
					return (float)((k + 1) * t * t * t - k * t * t);
				// Every ease type not listed above, such as the InOut, Quart, Expo, Elastic and
				// Bounce ones and AnimationCurve, runs here as EaseOutQuad. HOTween, unlike this
				// stub, computes each of its named ease curves.
				default: return (float)(1 - u * u);
			}
		}

		/// <summary>Yields every frame until the tween has completed or was killed.</summary>
		public IEnumerator WaitForCompletion()
		{
			while (!isComplete && !destroyed)
			{
				yield return null;
			}
		}

		public void Kill()
		{
			destroyed = true;
			HOTween.Remove(this);
		}

		public void Pause()
		{
			isPaused = true;
		}

		public void Play()
		{
			isPaused = false;
		}

		/// <summary>Jumps to the end values and completes.</summary>
		public void Complete()
		{
			if (!isComplete && !destroyed)
			{
				elapsed = duration;
				delayLeft = 0f;
				Step(0f);
			}
		}
	}

	public static class HOTween
	{
		/// <summary>Steps the tweens once per frame.</summary>
		class Driver : MonoBehaviour
		{
			void Update()
			{
				HOTween.Update(Time.deltaTime);
			}
		}

		static readonly List<Tweener> tweens = new List<Tweener>();
		static Driver driver;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			return Add(new Tweener(target, duration, parms ?? new TweenParms(), false, 0f, 0f));
		}

		public static Tweener To(object target, float duration, string propName, object endVal)
		{
			return To(target, duration, new TweenParms().Prop(propName, endVal));
		}

		public static Tweener To(object target, float duration, string propName, object endVal, bool isRelative)
		{
			return To(target, duration, new TweenParms().Prop(propName, endVal, isRelative));
		}

		public static Tweener To(object target, float duration, string propName, object endVal, bool isRelative, EaseType easeType, float delay)
		{
			return To(target, duration, new TweenParms().Prop(propName, endVal, isRelative).Ease(easeType).Delay(delay));
		}

		/// <summary>Shakes the properties from the given values back to their current ones.</summary>
		public static Tweener Shake(object target, float duration, TweenParms parms, float amplitude, float period)
		{
			return Add(new Tweener(target, duration, parms ?? new TweenParms(), true, amplitude, period));
		}

		public static Tweener Shake(object target, float duration, TweenParms parms)
		{
			return Shake(target, duration, parms, 0.1f, 0.12f);
		}

		/// <summary>Kills every tween of the target; returns how many were killed.</summary>
		public static int Kill(object target)
		{
			int n = 0;
			foreach (var t in tweens.ToArray())
			{
				if (ReferenceEquals(t.target, target))
				{
					t.Kill();
					n++;
				}
			}
			return n;
		}

		public static int Kill()
		{
			int n = tweens.Count;
			foreach (var t in tweens.ToArray())
			{
				t.Kill();
			}
			return n;
		}

		public static int Complete(object target)
		{
			int n = 0;
			foreach (var t in tweens.ToArray())
			{
				if (ReferenceEquals(t.target, target))
				{
					t.Complete();
					n++;
				}
			}
			return n;
		}

		static Tweener Add(Tweener t)
		{
			tweens.Add(t);
			if (driver == null)
			{
				var go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<Driver>();
			}
			return t;
		}

		internal static void Remove(Tweener t)
		{
			tweens.Remove(t);
		}

		/// <summary>Advances every tween by dt seconds; done tweens are dropped.</summary>
		public static void Update(float dt)
		{
			foreach (var t in tweens.ToArray())
			{
				t.Step(dt);
				if (t.isComplete)
				{
					tweens.Remove(t);
				}
			}
		}
	}
}
