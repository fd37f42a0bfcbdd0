/*
 * Shows a one-time No/Yes prompt asking the player to turn on one kind of notification: energy,
 * PvP morale, raid boss vigor, research or the daily pact. Each entry point does nothing unless
 * notifications were never enabled before and its own PlayerPrefs flag is unset. When both hold,
 * it sets that flag and pushes the popup onto the MVP stack. Yes turns on the global notification
 * switch plus the matching per-kind setting, while No only turns that setting off. Entry points
 * taking a continuation run it after the answer, or at once when no popup is shown.
 */
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine.Events;

public class NotificationPopupTracker
{
	/// <summary>
	/// PlayerPrefs keys recording that each prompt has already been pushed; MORALE_FULL uses the
	/// battle-energy key and VIGOR_FULL the raid-boss key.
	/// </summary>
	private const string ENERGY_NOTIFICATION_SHOWN = "Notification_Energy_Popup";
	private const string BATTLE_ENERGY_NOTIFICATION_SHOWN = "Notification_BattleEnergy_Popup";
	private const string RAIDBOSS_ENERGY_NOTIFICATION_SHOWN = "Notification_RaidBossEnergy_Popup";
	private const string RESEARCH_NOTIFICATION_SHOWN = "Notification_Research_Popup";
	private const string GACHA_NOTIFICATION_SHOWN = "Notification_Gacha_Popup";
	

	public static void ShowEnergyNotificationPopupFirstTime()
	{
		// The energy prompt is held back until the stage named by this KeyValue entry is cleared.
		string stage_id = KeyValue.GetValue("energy_notification_stage_clear", null);

		if (!BBPrefs.WasNotificationsEnabledBefore)
		{
			var boolVal = BBPrefs.GetBoolFromPlayerPrefs(ENERGY_NOTIFICATION_SHOWN, false);

			if (!boolVal && SuperNovaModelManager.Instance.Get<GamerProgress>().GetStageStatusType(stage_id) == GamerProgress.StatusType.Cleared)
			{
				ShowBattleNotificationPopup((int) NotificationPopup.PopUpID.ENERGY_FULL);
			}
		}
	}

	public static void ShowGachaNotificationPopupFirstTime(System.Action continueAction)
	{
		if (!BBPrefs.WasNotificationsEnabledBefore)
		{
			var boolVal = BBPrefs.GetBoolFromPlayerPrefs(GACHA_NOTIFICATION_SHOWN, false);

			if (!boolVal)
			{
				var popupData = SuperNovaModelManager.Instance.Get<MasterData>().NotificationPopup[(int) NotificationPopup.PopUpID.DAILY_PACT];
				var standardPopupDataModel = StandardPopupDataModel.NoYes(popupData.Title, popupData.Description, () =>
				{
					EnableDefaultNotifications();

					BBPrefs.PactNotificationEnabled = true;
					continueAction();
				}, () => 
				{ 
					BBPrefs.PactNotificationEnabled = false;
					continueAction();
				});

				// The flag is written before the popup is pushed, so the prompt counts as shown
				// even if the player never answers.
				BBPrefs.SetBoolToPlayerPrefs(GACHA_NOTIFICATION_SHOWN, true);
				// Returning here leaves continueAction to the popup callbacks; the call below runs
				// only when the prompt is skipped.
				Singleton<MVPStack>.Instance.Push(new Popup(standardPopupDataModel, standardPopupDataModel.scene, true), StackBehaviour.None, null);
				return;
			}
		}

		continueAction();
	}

	public static void ShowResearchNotificationPopupFirstTime(System.Action continueAction)
	{
		// The research prompt also waits for the tutorial's research step.
		if (!BBPrefs.WasNotificationsEnabledBefore && Singleton<TutorialController>.Instance.IsResearchStepComplete)
		{
			var boolVal = BBPrefs.GetBoolFromPlayerPrefs(RESEARCH_NOTIFICATION_SHOWN, false);

			if (!boolVal)
			{
				var popupData = SuperNovaModelManager.Instance.Get<MasterData>().NotificationPopup[(int) NotificationPopup.PopUpID.RESEARCH_COMPLETE];
				var standardPopupDataModel = StandardPopupDataModel.NoYes(popupData.Title, popupData.Description, () =>
				{
					EnableDefaultNotifications();

					BBPrefs.ResearchNotificationEnabled = true;
					continueAction();
				},
				() =>
				{
					BBPrefs.ResearchNotificationEnabled = false;

					continueAction();
				});

				BBPrefs.SetBoolToPlayerPrefs(RESEARCH_NOTIFICATION_SHOWN, true);
				Singleton<MVPStack>.Instance.Push(new Popup(standardPopupDataModel, standardPopupDataModel.scene, true), StackBehaviour.None, null);
				return;
			}
		}

		continueAction();

	}

	public static void ShowPvpNotificationPopupFirstTime(System.Action continueAction)
	{
		if (!BBPrefs.WasNotificationsEnabledBefore)
		{
			var boolVal = BBPrefs.GetBoolFromPlayerPrefs(BATTLE_ENERGY_NOTIFICATION_SHOWN, false);

			if (!boolVal)
			{
				// The continuation is handed on, so ShowBattleNotificationPopup becomes
				// responsible for calling it.
				ShowBattleNotificationPopup((int) NotificationPopup.PopUpID.MORALE_FULL, continueAction);
				return;
			}
		}

		continueAction();
	}

	public static void ShowRaidBossNotificationPopupFirstTime()
	{
		if (!BBPrefs.WasNotificationsEnabledBefore)
		{
			var boolVal = BBPrefs.GetBoolFromPlayerPrefs(RAIDBOSS_ENERGY_NOTIFICATION_SHOWN, false);

			if (!boolVal)
			{
				// No continuation is passed, so the caller is not told when the player answers.
				ShowBattleNotificationPopup((int) NotificationPopup.PopUpID.VIGOR_FULL);
			}
		}
	}

	/// <summary>
	/// Shared by the energy, morale and vigor prompts; popupId selects both the BBPrefs setting the
	/// answer writes and the shown-flag key. If master data has no entry, it logs, runs the
	/// continuation and returns without setting the flag, so the prompt can be offered again later.
	/// </summary>
	static void ShowBattleNotificationPopup(int popupId, System.Action continueAction = null)
	{
		var popupData = SuperNovaModelManager.Instance.Get<MasterData>().NotificationPopup.TryGetValue(popupId);
		
		if(null == popupData)
		{
			Log.Error("Notification popup not found for id {0}", popupId);

			if (continueAction != null)
			{
				continueAction();
			}
			return;
		}
		
		var standardPopupDataModel = StandardPopupDataModel.NoYes(popupData.Title, popupData.Description, () =>
		{
			EnableDefaultNotifications();

			// Yes turns on the per-kind setting matching popupId; other ids only get the global
			// switch.
			switch((NotificationPopup.PopUpID)popupId)
			{
				case NotificationPopup.PopUpID.MORALE_FULL:
				{
					BBPrefs.MoraleNotificationEnabled = true;
				}
					break;
				case NotificationPopup.PopUpID.ENERGY_FULL:
				{
					BBPrefs.EnergyNotificationsEnabled = true;
				}
					break;
				case NotificationPopup.PopUpID.VIGOR_FULL:
				{
					BBPrefs.VigorNotificationEnabled = true;
				}
					break;
			}

			if (continueAction != null)
			{
				continueAction();
			}
		},
		() =>
		{
			// No leaves the global switch untouched and only clears the per-kind setting.
			switch((NotificationPopup.PopUpID)popupId)
			{
				case NotificationPopup.PopUpID.MORALE_FULL:
				{
					BBPrefs.MoraleNotificationEnabled = false;
				}
					break;
				case NotificationPopup.PopUpID.ENERGY_FULL:
				{
					BBPrefs.EnergyNotificationsEnabled = false;
				}
					break;
				case NotificationPopup.PopUpID.VIGOR_FULL:
				{
					BBPrefs.VigorNotificationEnabled = false;
				}
					break;
			}

			if (continueAction != null)
			{
				continueAction();
			}
			
		});

		var boolValKey = string.Empty;

		switch((NotificationPopup.PopUpID)popupId)
		{
			case NotificationPopup.PopUpID.ENERGY_FULL:
			{
				boolValKey = ENERGY_NOTIFICATION_SHOWN;
			}
				break;
			case NotificationPopup.PopUpID.MORALE_FULL:
			{
				boolValKey = BATTLE_ENERGY_NOTIFICATION_SHOWN;
			}
				break;
			case NotificationPopup.PopUpID.VIGOR_FULL:
			{
				boolValKey = RAIDBOSS_ENERGY_NOTIFICATION_SHOWN;
			}
				break;
		}

		BBPrefs.SetBoolToPlayerPrefs(boolValKey, true);
		Singleton<MVPStack>.Instance.Push(new Popup(standardPopupDataModel, standardPopupDataModel.scene, true), StackBehaviour.None, null);

	}

	/// <summary>
	/// Global switch that the Yes branch of every prompt sets before its per-kind setting.
	/// </summary>
	static void EnableDefaultNotifications()
	{
		BBPrefs.NotificationsEnabled = true;
	}
}
