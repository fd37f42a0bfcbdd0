/*
 * Plays layered background music: an optional intro clip once, then a clip from sequence picked by
 * the intensity index and looped, and an optional outro after a fade. Play starts
 * StartPlaySequence, which waits for the intro to end and then starts WaitAndSetNextClip. That
 * watcher waits each frame for the AudioSource to stop and then loops the clip for the current
 * intensity. UpdateIntensity turns looping off, so the running clip ends and the watcher swaps
 * clips. Stop and PlayOutroCoroutine both cancel the watcher through setNextClipCoroutine.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(AudioSource))]
public class DynamicMusicPlayer : MonoBehaviour {
	AudioSource audioSource;
	/// <summary>
	/// Base volume captured in Awake; each start multiplies it by the SoundManager music modifier,
	/// and Stop restores it after a fade has left it at 0.
	/// </summary>
	float audioSourceInitialVolume;

	[SerializeField]
	private bool autoPlay;

	[SerializeField]
	private AudioClip introClip;

	[SerializeField]
	private AudioClip[] sequence;

	[SerializeField]
	private AudioClip outroClip;

	[Header("Outro settings")]
	[SerializeField] private float musicfadeOutTime = 1f;
	[SerializeField] private float outroDelayTime = 0.5f;

	[SerializeField] private int _intensity;

	/// <summary>
	/// Handle of the running WaitAndSetNextClip; StartPlaySequence stops any earlier one first, so
	/// only one watcher swaps clips.
	/// </summary>
	Coroutine setNextClipCoroutine;

	public bool IsPlaying { get; private set; }

	public bool IsBusy { get; private set; }

	public int Intensity => _intensity;

	void Awake() {
		audioSource = GetComponent<AudioSource>();
		audioSourceInitialVolume = audioSource.volume;
	}

	void Start() {
		if(autoPlay) {
			Play();
		}
	}

	[ContextMenu("Play")]
	public void Play() {
		if(IsPlaying || !IsCurrentSetupValid()) {
			return;
		}

		IsPlaying = true;

		BridaFen.MVP.Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.None);
		StartCoroutine(StartPlaySequence());
	}

	[ContextMenu("Stop")]
	public void Stop() {
		audioSource.Stop();
		audioSource.clip = null;
		audioSource.loop = false;
		audioSource.volume = audioSourceInitialVolume;
		IsPlaying = false;

		if(setNextClipCoroutine != null) {
			StopCoroutine(setNextClipCoroutine);
			setNextClipCoroutine = null;
		}
	}

	[ContextMenu("Play Outro")]
	public void PlayOutro() {
		StartCoroutine(PlayOutroCoroutine());
	}

	private IEnumerator PlayOutroCoroutine() {
		if(setNextClipCoroutine != null) {
			StopCoroutine(setNextClipCoroutine);
			setNextClipCoroutine = null;
		}

		if(IsPlaying) {
			// Clearing IsPlaying before the fade also ends the watcher loop; when already stopped
			// the fade is skipped and only the outro plays.
			IsPlaying = false;
			Tweener tween = HOTween.To(audioSource, musicfadeOutTime, "volume", 0.0f);
			yield return StartCoroutine(tween.WaitForCompletion());
		}

		if(outroClip != null) {
			yield return new WaitForSeconds(outroDelayTime);
			audioSource.clip = outroClip;
			// The fade left volume at 0, so it is rebuilt from the base volume and modifier.
			audioSource.volume = audioSourceInitialVolume * BridaFen.MVP.Singleton<SoundManager>.Instance.GetMusicVolumeModifier();
			audioSource.loop = false;
			audioSource.Play();
		}
	}

	bool IsCurrentSetupValid() {
		if(sequence == null || sequence.Length == 0) {
			return false;
		}

		foreach(AudioClip audioClip in sequence) {
			if(audioClip == null) {
				Log.Error(this, "Some items in sequence array are invalid or null. please fix them and try again");
				return false;
			}
		}

		return true;
	}

	public void UpdateIntensity(int intensityValue, bool forceMusicChange = false) {
		if(_intensity != intensityValue) {
			// Disabling loop lets the current clip finish naturally, e.g. going from 0 to 2 lets
			// sequence[0] end, then the watcher loops sequence[2]; the same value leaves loop
			// untouched.
			audioSource.loop = false;
			_intensity = intensityValue;
		}
		if(forceMusicChange) {
			SetCurrentClip();
		}
	}

	IEnumerator StartPlaySequence() {
		IsBusy = true;

		audioSource.volume = audioSourceInitialVolume * BridaFen.MVP.Singleton<SoundManager>.Instance.GetMusicVolumeModifier();
		if(introClip != null) {
			audioSource.clip = introClip;
			audioSource.loop = false;
			audioSource.Play();
			while(audioSource.isPlaying) {
				yield return null;
			}
		}

		if(setNextClipCoroutine != null) {
			StopCoroutine(setNextClipCoroutine);
		}

		setNextClipCoroutine = StartCoroutine(WaitAndSetNextClip());
		IsBusy = false;
	}

	void SetCurrentClip() {
		AudioClip currentClipToPlay = GetCurrentClip();
		if(currentClipToPlay == null) {
			currentClipToPlay = audioSource.clip;
			Log.Error("Unable to set sequence for current intensity {0}, restarting the same", _intensity);
		}

		audioSource.clip = currentClipToPlay;
		audioSource.loop = true;
		audioSource.Play();
	}

	AudioClip GetCurrentClip() {
		// An index at or past the end yields null, and SetCurrentClip then replays the clip
		// already set.
		if(_intensity >= sequence.Length) {
			return null;
		}

		return sequence[_intensity];
	}

	IEnumerator WaitAndSetNextClip() {
		while(IsPlaying) {
			// Looping clips keep isPlaying true, so this only falls through after loop was turned
			// off or playback stopped.
			while(audioSource.isPlaying) {
				yield return null;
			}
			SetCurrentClip();
			yield return null;
		}
	}
}
