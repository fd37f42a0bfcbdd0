/*
 * Scales the attached AudioSource's volume once, on Awake, by the sound manager's music or sfx
 * modifier, chosen by the inspector setting.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioSourceAutoVolumeUpdater : MonoBehaviour
{
	[SerializeField]
	private AudioType audioType = AudioType.Music;

	private void Awake()
	{
		AudioSource source = GetComponent<AudioSource>();
		float volumeModifier = 0f;
		switch (audioType)
		{
			case AudioType.Music:
				volumeModifier = SoundManager.Instance.GetMusicVolumeModifier();
				break;
			case AudioType.Sfx:
				volumeModifier = SoundManager.Instance.GetSfxVolumeModifier();
				break;
		}
		// Multiplies the authored volume rather than replacing it, and later modifier changes are
		// not applied.
		source.volume *= volumeModifier;
	}

	public enum AudioType
	{
		Music,
		Sfx,
	}
}
