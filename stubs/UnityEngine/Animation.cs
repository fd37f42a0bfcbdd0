// Stand-in for Unity's Animator, AnimatorStateInfo, AnimationCurve/Keyframe and ParticleSystem.
// Animations are not played: an Animator's state switches at once and reports itself finished;
// a particle system only keeps its settings and whether it is playing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		int state;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = 23;
				foreach (var ch in name ?? "")
				{
					h = h * 31 + ch;
				}
				return h;
			}
		}

		public void CrossFade(string stateName, float transitionDuration)
		{
			CrossFade(StringToHash(stateName), transitionDuration);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			CrossFade(StringToHash(stateName), transitionDuration);
		}

		public void CrossFade(int stateNameHash, float transitionDuration)
		{
			state = stateNameHash;
		}

		public void Play(string stateName)
		{
			state = StringToHash(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state);
		}

		public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
		public void ResetTrigger(string name) { parameters.Remove(StringToHash(name)); }
		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(StringToHash(name), out v) && v is bool b && b; }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { parameters[id] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(StringToHash(name), out v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(StringToHash(name), out v) && v is float f ? f : 0f; }
	}

	/// <summary>The current state: every animation has finished at once (normalizedTime 1).</summary>
	public struct AnimatorStateInfo
	{
		readonly int hash;

		internal AnimatorStateInfo(int hash)
		{
			this.hash = hash;
		}

		public int fullPathHash { get { return hash; } }
		public int shortNameHash { get { return hash; } }
		public float normalizedTime { get { return 1f; } }
		public float length { get { return 0f; } }
		public bool loop { get { return false; } }

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == hash;
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	/// <summary>A curve through its keys, evaluated by cubic Hermite segments with the keys' tangents.</summary>
	public class AnimationCurve
	{
		readonly List<Keyframe> keyList = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			foreach (var k in keys)
			{
				AddKey(k);
			}
		}

		public Keyframe[] keys
		{
			get { return keyList.ToArray(); }
			set { keyList.Clear(); foreach (var k in value) AddKey(k); }
		}

		public int length
		{
			get { return keyList.Count; }
		}

		public Keyframe this[int index]
		{
			get { return keyList[index]; }
		}

		public int AddKey(Keyframe key)
		{
			int i = keyList.FindIndex(k => k.time >= key.time);
			if (i >= 0 && keyList[i].time == key.time)
			{
				return -1;
			}
			if (i < 0)
			{
				i = keyList.Count;
			}
			keyList.Insert(i, key);
			return i;
		}

		public int AddKey(float time, float value)
		{
			return AddKey(new Keyframe(time, value));
		}

		public float Evaluate(float time)
		{
			if (keyList.Count == 0)
			{
				return 0f;
			}
			if (time <= keyList[0].time)
			{
				return keyList[0].value;
			}
			for (int i = 1; i < keyList.Count; i++)
			{
				var a = keyList[i - 1];
				var b = keyList[i];
				if (time <= b.time)
				{
					float dt = b.time - a.time;
					float t = (time - a.time) / dt;
					float t2 = t * t, t3 = t2 * t;
					return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
				}
			}
			return keyList[keyList.Count - 1].value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, s), new Keyframe(timeEnd, valueEnd, s, 0));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}

	public enum ParticleSystemSimulationSpace { Local, World }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop { get; set; } = true;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float duration { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public ParticleSystemSimulationSpace simulationSpace { get; set; }

		public bool isStopped
		{
			get { return !isPlaying; }
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}
}
