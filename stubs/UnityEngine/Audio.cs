// Stand-in for Unity's audio: AudioSource keeps its clip and settings and whether it is playing
// (no sound is made); AudioClip is plain.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		float started;

		/// <summary>A looping clip plays until stopped; any other until its length has passed in game time.</summary>
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - started < clip.length); }
		}

		public void Play()
		{
			playing = true;
			started = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}
	}
}
