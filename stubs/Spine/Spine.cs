// Stand-in for the Spine runtime (spine-csharp / spine-unity 2.x): SkeletonAnimation, SkeletonDataAsset,
// AtlasAsset and the Spine namespace's AnimationState, TrackEntry, Skeleton, SkeletonData, Animation
// and Event. Nothing is drawn. Clips play by time: a clip the (absent) skeleton data does not know
// has length 0. AnimationState fires Start, Complete and End as clips start, finish and are replaced.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Animation
	{
		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}

		public string Name { get; private set; }
		public float Duration { get; set; }
	}

	public class EventData
	{
		public EventData(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public int Int { get; set; }
		public float Float { get; set; }
		public string String { get; set; }
	}

	public class Event
	{
		public Event(EventData data)
		{
			Data = data;
		}

		public EventData Data { get; private set; }
		public int Int { get; set; }
		public float Float { get; set; }
		public string String { get; set; }
	}

	public class SkeletonData
	{
		public string Name { get; set; }
		public List<Animation> Animations { get; } = new List<Animation>();

		public Animation FindAnimation(string animationName)
		{
			foreach (var a in Animations)
			{
				if (a.Name == animationName)
				{
					return a;
				}
			}
			return null;
		}
	}

	public class Skeleton
	{
		public Skeleton(SkeletonData data)
		{
			Data = data;
		}

		public SkeletonData Data { get; private set; }
		public float R { get; set; } = 1f;
		public float G { get; set; } = 1f;
		public float B { get; set; } = 1f;
		public float A { get; set; } = 1f;
		public float Time { get; set; }

		public void Update(float delta)
		{
			Time += delta;
		}
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		internal bool completed;

		public int TrackIndex { get; internal set; }
		public Animation Animation { get; internal set; }
		public bool Loop { get; set; }
		public float Delay { get; set; }
		public float Time { get; set; }
		public float TimeScale { get; set; } = 1f;
		public TrackEntry Next { get { return next; } }
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(SkeletonData data)
		{
			Data = data;
		}

		public SkeletonData Data { get; private set; }
		public float TimeScale { get; set; } = 1f;

		Animation Find(string animationName)
		{
			var a = Data == null ? null : Data.FindAnimation(animationName);
			// An unknown name gives a clip of length 0 here, whereas spine-csharp's SetAnimation
			// and AddAnimation throw an ArgumentException when the skeleton data has no clip of
			// that name.
			return a ?? new Animation(animationName, 0f);
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return SetAnimation(trackIndex, Find(animationName), loop);
		}

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
			SetCurrent(trackIndex, entry);
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			return AddAnimation(trackIndex, Find(animationName), loop, delay);
		}

		/// <summary>Queues a clip after the track's last one; a delay of 0 or less counts from that clip's end.</summary>
		public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
		{
			var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
			var last = GetCurrent(trackIndex);
			if (last == null)
			{
				entry.Delay = delay;
				SetCurrent(trackIndex, entry);
				return entry;
			}
			while (last.next != null)
			{
				last = last.next;
			}
			last.next = entry;
			entry.Delay = delay <= 0f ? Mathf.Max(last.Animation.Duration + delay, 0f) : delay;
			return entry;
		}

		public void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				ClearTrack(i);
			}
			tracks.Clear();
		}

		public void ClearTrack(int trackIndex)
		{
			var current = GetCurrent(trackIndex);
			if (current == null)
			{
				return;
			}
			tracks[trackIndex] = null;
			if (End != null)
			{
				End(this, trackIndex);
			}
		}

		void SetCurrent(int index, TrackEntry entry)
		{
			while (tracks.Count <= index)
			{
				tracks.Add(null);
			}
			var old = tracks[index];
			tracks[index] = entry;
			if (old != null && End != null)
			{
				End(this, index);
			}
			if (Start != null)
			{
				Start(this, index);
			}
		}

		/// <summary>Advances every track: fires Complete at each end of a clip, then moves on to a queued clip when its delay has passed.</summary>
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				var current = tracks[i];
				if (current == null)
				{
					continue;
				}
				float before = current.Time;
				current.Time += delta * current.TimeScale;
				float duration = current.Animation == null ? 0f : current.Animation.Duration;
				if (current.Loop && duration > 0f)
				{
					int loopsBefore = (int)(before / duration);
					int loopsAfter = (int)(current.Time / duration);
					if (loopsAfter > loopsBefore && Complete != null)
					{
						Complete(this, i, loopsAfter);
					}
				}
				else if (!current.completed && current.Time >= duration)
				{
					current.completed = true;
					if (Complete != null)
					{
						Complete(this, i, 1);
					}
				}
				if (tracks[i] == current && current.next != null && current.Time >= current.next.Delay)
				{
					var next = current.next;
					next.Time = current.Time - next.Delay;
					SetCurrent(i, next);
				}
			}
		}

		/// <summary>Raises a skeleton event on a track (animation key events have no data here).</summary>
		public void FireEvent(int trackIndex, Event e)
		{
			if (Event != null)
			{
				Event(this, trackIndex, e);
			}
		}
	}
}

public class AtlasAsset : ScriptableObject
{
	public Material[] materials = new Material[0];
}

public class SkeletonDataAsset : ScriptableObject
{
	public AtlasAsset atlasAsset;
	public float scale = 1f;

	Spine.SkeletonData skeletonData;

	public Spine.SkeletonData GetSkeletonData(bool quiet)
	{
		if (skeletonData == null)
		{
			// Built with a name only and no bones, slots or animations, whereas spine-unity reads
			// them from the asset's skeleton JSON and atlas.
			skeletonData = new Spine.SkeletonData { Name = name };
		}
		return skeletonData;
	}

	public void Reset()
	{
		skeletonData = null;
	}
}

public class SkeletonAnimation : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public bool loop;
	public float timeScale = 1f;

	Spine.Skeleton mSkeleton;
	Spine.AnimationState mState;

	public Spine.Skeleton skeleton
	{
		get { Initialize(false); return mSkeleton; }
	}

	public Spine.AnimationState state
	{
		get { Initialize(false); return mState; }
	}

	public bool valid
	{
		get { return mState != null; }
	}

	public virtual void Initialize(bool overwrite)
	{
		if (mState != null && !overwrite)
		{
			return;
		}
		var data = skeletonDataAsset == null ? null : skeletonDataAsset.GetSkeletonData(false);
		mSkeleton = new Spine.Skeleton(data);
		mState = new Spine.AnimationState(data);
	}

	/// <summary>The clip on track 0; setting it starts that clip with the current <see cref="loop"/>.</summary>
	public string AnimationName
	{
		get
		{
			var entry = state.GetCurrent(0);
			return entry == null || entry.Animation == null ? null : entry.Animation.Name;
		}
		set
		{
			if (AnimationName == value)
			{
				return;
			}
			if (string.IsNullOrEmpty(value))
			{
				state.ClearTrack(0);
			}
			else
			{
				state.SetAnimation(0, value, loop);
			}
		}
	}

	/// <summary>
	/// Only advances time here, whereas spine-unity also applies the state's clips to the
	/// skeleton's bones and updates their world transforms.
	/// </summary>
	protected virtual void Update()
	{
		float delta = Time.deltaTime * timeScale;
		skeleton.Update(delta);
		state.Update(delta);
	}
}
