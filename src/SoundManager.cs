using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the game's music, sound effects and jingles through its own AudioSources, scaled by the
/// player's music and SE volume settings, read from the PlayerPrefs keys BBPrefs keeps them
/// under (1 when never set). Clips are loaded from Resources by name.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	public enum SoundEffect
	{
		OK,
		Cancel,
		Back,
		Page,
		LevelUp,
		GetReward,
		SetToDeck,
		AddCharacter,
		Ascension,
		WinJingle,
		LoseJingle,
		StageMove,
		StageBattleStart,
		BattleWin,
		BattleLose,
		BattleResultWin,
		BattleResultLose,
		BattleDeath,
		BattleCapture,
		BattleSkillSelect,
		BattleSoldierMove,
		BattleSoldierDamaged,
		BattleAffinityAdvantage,
		BattleAffinitySame,
		BattleAffinityDisAdvantage,
		LivePlayerFound,
		PvpReady,
		PvpRankUp,
		PvpRankTierUp,
		SE_CHAR_ALERT_001,
		SE_CHAR_ALERT_002,
	}

	public enum BGM
	{
		None,
		Main,
		Home,
		Region,
		Battle,
		BossBattle,
		ZoneResult,
	}

	private const string MusicVolumeKey = "bgm_volume";
	private const string SfxVolumeKey = "se_volume";
	private const string SoundEffectPath = "Sound/SE/";
	private const string MusicPath = "Sound/BGM/";

	private AudioSource musicSource;
	private AudioSource sfxSource;
	private AudioSource jingleSource;
	private BGM currentMusic = BGM.None;

	private void Awake()
	{
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		sfxSource = gameObject.AddComponent<AudioSource>();
		jingleSource = gameObject.AddComponent<AudioSource>();
	}

	public float GetMusicVolumeModifier()
	{
		return PlayerPrefs.GetFloat(MusicVolumeKey, 1f);
	}

	public float GetSfxVolumeModifier()
	{
		return PlayerPrefs.GetFloat(SfxVolumeKey, 1f);
	}

	/// <summary>
	/// The same music asked for again keeps playing from where it is; None stops the music.
	/// </summary>
	public void PlayMusic(BGM bgm)
	{
		if (bgm == BGM.None)
		{
			StopMusic();
			return;
		}
		if (bgm == currentMusic && musicSource.isPlaying)
		{
			return;
		}
		currentMusic = bgm;
		musicSource.clip = Resources.Load<AudioClip>(MusicPath + bgm);
		musicSource.volume = GetMusicVolumeModifier();
		musicSource.Play();
	}

	public void StopMusic()
	{
		currentMusic = BGM.None;
		musicSource.Stop();
	}

	/// <summary>
	/// Sets the playing music's volume; with save the volume is also stored as the player's
	/// music setting.
	/// </summary>
	public void SetMusicVolume(float volume, bool save)
	{
		if (save)
		{
			PlayerPrefs.SetFloat(MusicVolumeKey, volume);
		}
		musicSource.volume = volume;
	}

	public void PlaySoundEffect(SoundEffect soundEffect, float delay = 0f)
	{
		if (delay > 0f)
		{
			StartCoroutine(PlaySoundEffectDelayed(soundEffect, delay));
			return;
		}
		PlayOn(sfxSource, soundEffect);
	}

	private IEnumerator PlaySoundEffectDelayed(SoundEffect soundEffect, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlayOn(sfxSource, soundEffect);
	}

	/// <summary>
	/// Plays the effect and finishes when it has played out.
	/// </summary>
	public IEnumerator PlaySoundEffectCoroutine(SoundEffect soundEffect)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		PlayOn(source, soundEffect);
		while (source.isPlaying)
		{
			yield return null;
		}
		Destroy(source);
	}

	/// <summary>
	/// The music is paused while the jingle plays and goes on after it; finishes when the jingle
	/// has played out.
	/// </summary>
	public IEnumerator PlayJingle(SoundEffect jingle)
	{
		bool musicWasPlaying = musicSource.isPlaying;
		musicSource.Pause();
		PlayOn(jingleSource, jingle);
		while (jingleSource.isPlaying)
		{
			yield return null;
		}
		if (musicWasPlaying && currentMusic != BGM.None)
		{
			musicSource.Play();
		}
	}

	private void PlayOn(AudioSource source, SoundEffect soundEffect)
	{
		source.clip = Resources.Load<AudioClip>(SoundEffectPath + soundEffect);
		source.volume = GetSfxVolumeModifier();
		source.loop = false;
		source.Play();
	}
}
