/*
 * Static accessors for settings kept in PlayerPrefs: master version, BGM and sound-effect volumes,
 * and the notifications switch, each with its own default when the key is absent.
 */
using UnityEngine;

public class Config
{
	public static int MasterVersion
	{
		get
		{
			// Returns 0 without writing the key when nothing is stored.
			if(!PlayerPrefs.HasKey("master_version"))
				return 0;

			return PlayerPrefs.GetInt("master_version");
		}
	}
	public static void SaveMasterVersion(int value)
	{
		PlayerPrefs.SetInt("master_version", value);
		PlayerPrefs.Save();
	}

	public static float BGMVolume
	{
		get
		{
			// A missing volume is written and saved as 1.0 before being read back, so the first
			// read also stores the default.
			if(!PlayerPrefs.HasKey("bgm_volume"))
				SaveBGMVolume(1.0f);

			return PlayerPrefs.GetFloat("bgm_volume");
		}
	}

	public static bool NotificationsEnabled
	{
		get
		{
			// Defaults to enabled. The value is stored as 1 or 0, and the setter does not call
			// PlayerPrefs.Save itself.
			if(!PlayerPrefs.HasKey("notifications_enabled"))
				return true;

			return PlayerPrefs.GetInt("notifications_enabled")==1;
		}
		set
		{
			PlayerPrefs.SetInt("notifications_enabled", (value==true) ? 1 : 0);
		}
	}

	public static void SaveBGMVolume(float value)
	{
		PlayerPrefs.SetFloat("bgm_volume", value);
		PlayerPrefs.Save();
	}

	public static float SEVolume
	{
		get
		{
			if(!PlayerPrefs.HasKey(("se_volume")))
				SaveSEVolume(1);

			return PlayerPrefs.GetFloat("se_volume");
		}
	}

	public static void SaveSEVolume(float value)
	{
		PlayerPrefs.SetFloat("se_volume", value);
		PlayerPrefs.Save();
	}
}
