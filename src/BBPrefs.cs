using System;
using BridaFen.LocalNotifications;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;
using BridaFen.Common;

/// <summary>
/// Player preferences cache. This mediates all access to PlayerPrefs and exposes a strongly typed interface as a result.
/// </summary>
public class BBPrefs
{
	#region variables

	/// <summary>
	/// This older key only supplies the default for the newer per-type keys; nothing here writes
	/// it.
	/// </summary>
	private const string prev_all_notifications = "notifications_enabled";
	private const string all_notifications = "all_notifications_enabled";
	private const string energy_notification = "energy_notification_enabled";
	private const string morale_notification = "morale_notification_enabled";
	private const string vigor_notification = "vigor_notification_enabled";
	private const string research_notification = "research_notification_enabled";
	private const string pact_notification = "pact_notification_enabled";
	#endregion

	#region properties

	/// <summary>
	/// Gets the current BGM volume. This function will save to PlayerPrefs.
	/// </summary>
	/// <value>The BGM volume.</value>
	public static float BGMVolume
	{
		get
		{
			// A missing volume is written as 1.0 on first read, so every later read returns a
			// stored value.
			if (!PlayerPrefs.HasKey("bgm_volume"))
			{
				BBPrefs.SaveBGMVolume(1.0f);
			}
			return PlayerPrefs.GetFloat("bgm_volume");
		}
	}

	public static bool WasNotificationsEnabledBefore
	{
		get
		{
			return GetBoolFromPlayerPrefs(prev_all_notifications, false);
		}
	}

	/// <summary>
	/// Gets or sets a all_notifications_enabled, which is the settings for whether or not the user wants to recieve notifications
	/// </summary>
	public static bool NotificationsEnabled
	{
		get
		{
			// When the key was never set, each notification flag falls back to the older
			// all-notifications setting rather than to false.
			var enabled = GetBoolFromPlayerPrefs(all_notifications, WasNotificationsEnabledBefore);
			return enabled;
		}
		set
		{
			// The flag is saved before registering, so it is stored even if registration fails.
			BBPrefs.SetBoolToPlayerPrefs(all_notifications, value);
			if (value == true)
			{
				// Only enabling triggers remote registration; disabling just stores the flag.
				NotificationAdapterFactory.GetNotificationAdapter().RegisterForRemoteNotification();
			}
		}
	}

	/// <summary>
	/// Whether energy notification enabled.
	/// </summary>
	/// <value><c>true</c> if energy notifications enabled; otherwise, <c>false</c>.</value>
	public static bool EnergyNotificationsEnabled
	{
		get
		{
			var enabled = GetBoolFromPlayerPrefs(energy_notification, WasNotificationsEnabledBefore);
			return enabled;
		}
		set
		{
			BBPrefs.SetBoolToPlayerPrefs(energy_notification, value);
		}
	}

	/// <summary>
	/// Gets or sets whether to morale_notification_enabled, which is the setting for whether cancelling notification when morale is full recovery if morale_notification value is true.
	/// </summary>
	public static bool MoraleNotificationEnabled
	{
		get
		{
			var enabled = GetBoolFromPlayerPrefs(morale_notification, WasNotificationsEnabledBefore);
			return enabled;
		}
		set
		{
			BBPrefs.SetBoolToPlayerPrefs(morale_notification, value);
		}
	}

	public static bool VigorNotificationEnabled
	{
		get
		{
			var enabled = GetBoolFromPlayerPrefs(vigor_notification, WasNotificationsEnabledBefore);
			return enabled;
		}
		set
		{
			BBPrefs.SetBoolToPlayerPrefs(vigor_notification, value);
		}
	}

	public static bool ResearchNotificationEnabled
	{
		get
		{
			var enabled = GetBoolFromPlayerPrefs(research_notification, WasNotificationsEnabledBefore);
			return enabled;
		}
		set
		{
			BBPrefs.SetBoolToPlayerPrefs(research_notification, value);
		}
	}

	public static bool PactNotificationEnabled
	{
		get
		{
			var enabled = GetBoolFromPlayerPrefs(pact_notification, WasNotificationsEnabledBefore);
			return enabled;
		}
		set
		{
			BBPrefs.SetBoolToPlayerPrefs(pact_notification, value);
		}
	}

	/// <summary>
	/// The stored key name is kept as is; renaming it would reset every player's saved choice.
	/// </summary>
	private const string strengthen_enabled = "defeatpopup__enabled";
	public static bool DefeatPopupEnabled
	{
		get
		{
			return GetBoolFromPlayerPrefs(strengthen_enabled, true);
		}
		set
		{
			SetBoolToPlayerPrefs(strengthen_enabled, value);
		}
	}

	/// <summary>
	/// プライバシー設定変更機能を伏せる
	/// </summary>
	public static bool SocialEnabled
	{
		get
		{
			// Social defaults to on until a value has been stored.
			if(!PlayerPrefs.HasKey("social_enabled"))
				return true;

			return PlayerPrefs.GetInt("social_enabled") == 1;
		}
		set
		{
			PlayerPrefs.SetInt("social_enabled", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// 起動前に選択した接続先
	/// </summary>
	public static AppConfig.ServerEnvironment SavedDevEnvSelection
	{
		get
		{
			// With nothing stored this yields the environment whose value is 0.
			return (AppConfig.ServerEnvironment)PlayerPrefs.GetInt("selected_dev_environment", 0);
		}
		set
		{
			PlayerPrefs.SetInt("selected_dev_environment", (int)value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// 起動前に選択した接続先
	/// </summary>
	public static string SavedCustomServer
	{
		get
		{
			// Returns null when no custom server has been saved.
			return PlayerPrefs.GetString("custom_dev_environment", null);
		}
		set
		{
			PlayerPrefs.SetString("custom_dev_environment", value);
			PlayerPrefs.Save();
		}
	}

	#endregion

	#region public methods

	/// <summary>
	/// Saves the BGM volume.
	/// </summary>
	/// <param name="value">The value that will be set for the BGM volume.</param>
	public static void SaveBGMVolume(float value)
	{
		PlayerPrefs.SetFloat("bgm_volume", value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Gets the se volume.
	/// </summary>
	/// <value>The SE volume.</value>
	public static float SEVolume
	{
		get
		{
			if (!PlayerPrefs.HasKey("se_volume"))
			{
				BBPrefs.SaveSEVolume(1.0f);
			}
			return PlayerPrefs.GetFloat("se_volume");
		}
	}

	/// <summary>
	/// Saves the se volume.
	/// </summary>
	/// <param name="value">Value.</param>
	public static void SaveSEVolume(float value)
	{
		PlayerPrefs.SetFloat("se_volume", value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Saves the batch download version.
	/// </summary>
	/// <param name="version">Version.</param>
	public static void SaveBatchDownloadVersion(int version)
	{
		PlayerPrefs.SetInt("init_download_version", version);
		PlayerPrefs.Save();		
	}

	/// <summary>
	/// Gets whether batch download is required.
	/// </summary>
	/// <value><c>true</c> if require batch download; otherwise, <c>false</c>.</value>
	public static bool RequireBatchDownload
	{
		get
		{
			// Reads the first InitDownload entry from master data, so master data must be loaded
			// and the list non-empty before this is used.
			var initDownloadVersion = SuperNovaModelManager.Instance.Get<MasterData>().InitDownload[0].Version;
			// A batch download is needed only when master data carries a newer version than the
			// stored one; a never-stored version counts as 0.
			return (initDownloadVersion > BatchDownloadVersion);
		}
	}

	/// <summary>
	/// Gets batch download version. Returns 0 if no version has been set.
	/// </summary>
	/// <value>The batch download version.</value>
	public static int BatchDownloadVersion
	{
		get
		{
			return PlayerPrefs.HasKey("init_download_version") ? PlayerPrefs.GetInt("init_download_version") : 0;
		}
	}
	
	public static void UpdateInitDownloadVersion()
	{
		var initDownloadVersion = SuperNovaModelManager.Instance.Get<MasterData>().InitDownload[0].Version;
		PlayerPrefs.SetInt("init_download_version", initDownloadVersion);
		PlayerPrefs.Save();
	}

	#endregion
	
	public static bool GetBoolFromPlayerPrefs(string key, bool defaultValue = false)
	{
		// Bools are stored as ints, 1 for true and 0 for false; any non-zero stored value reads as
		// true.
		int defaultValueInt = defaultValue == true? 1: 0;
		var val = PlayerPrefs.GetInt(key, defaultValueInt);
		return val != 0;
	}
	
	public static void SetBoolToPlayerPrefs(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value == true ? 1 : 0);
		// Every setter saves at once, so a change survives an app kill right after it.
		PlayerPrefs.Save();
	}
}
