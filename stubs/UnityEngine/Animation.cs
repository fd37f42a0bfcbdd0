// Stand-in for Unity's Animator, AnimatorStateInfo, AnimationCurve/Keyframe and ParticleSystem.
// Animations are not played: an Animator's state switches at once and reports itself finished;
// a particle system only keeps its settings and whether it is playing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<int, object> values;
		object valuesOwner;
		int state;

		/// <summary>Each animator has its own parameters, a copy made by Instantiate too.</summary>
		Dictionary<int, object> parameters
		{
			get
			{
				if (valuesOwner != this)
				{
					values = values == null ? new Dictionary<int, object>() : new Dictionary<int, object>(values);
					valuesOwner = this;
				}
				return values;
			}
		}

		public float speed { get; set; } = 1f;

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

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state);
		}

		public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { parameters[id] = value; }
	}

	/// <summary>The current state: every animation has finished at once (length 0).</summary>
	public struct AnimatorStateInfo
	{
		readonly int hash;

		internal AnimatorStateInfo(int hash)
		{
			this.hash = hash;
		}

		public float length { get { return 0f; } }

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == hash;
		}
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

		public void Play() { Play(true); }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}
}
