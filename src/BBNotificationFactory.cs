/*
 * Routes notifications from a tournament source and a redirect source into one scheduler, dropping
 * any whose id is already in the read history. Init must run first. It creates the scheduler with
 * the current server time, wires both sources' OnCreate events to ScheduleNotification, and loads
 * the history from PlayerPrefs. Marking a notification read adds its id to that history, and
 * StoreNotificationHistory writes it back as JSON.
 */
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.InGameNotification;
using BridaFen.Supernova.Client;
using BridaFen.TournamentModule;
using BridaFen.TournamentModule.Model;
using Newtonsoft.Json;
using ThriftMasterData;
using UnityEngine;
using Tournament = ThriftMasterData.Tournament;

public class BBNotificationFactory
{
	private const string storageKey = "InGameNotificationHistory";

	public static NotificationScheduler NotificationScheduler
	{
		get;
		private set;
	}

	private static RedirectNotificationSource redirectNotificationSource;
	private static TournamentNotificationSource tournamentNotificationSource;
	private static NotificationHistory notificationHistory;

	public static void Init()
	{
		// The scheduler starts from a UTC Unix time value, the same form NotificationView later
		// passes to UpdateCurrentTime.
		long currentTime = ServerTime.CurrentServerTime.ToUniversalTime().DateToUnix();
		NotificationScheduler = new NotificationScheduler(currentTime);

		tournamentNotificationSource = new TournamentNotificationSource();
		tournamentNotificationSource.OnCreate += (notification) =>
		{
			ScheduleNotification(notification);
		};

		redirectNotificationSource = new RedirectNotificationSource();
		redirectNotificationSource.OnCreate += (notification) =>
		{
			ScheduleNotification(notification);
		};

		// A missing or empty stored value starts a fresh history instead of being deserialized.
		string jsonNotificationHistory = PlayerPrefs.GetString(storageKey, null);
		notificationHistory = string.IsNullOrEmpty(jsonNotificationHistory) ? new NotificationHistory() : JsonConvert.DeserializeObject<NotificationHistory>(jsonNotificationHistory);
	}

	/// <summary>
	/// Asks the bracket service for the current tournament event's next match. A notification is
	/// made only when the event, its master row and a match all exist and no error comes back. The
	/// result arrives in a callback, so the notification can appear after this returns.
	/// </summary>
	public static void FetchTournamentNotification()
	{
		var currentTournament = SuperNovaModelManager.Instance.Get<EventStatus>().GetCurrentTournamentEvent();
		if (currentTournament != null)
		{
			var masterData = SuperNovaModelManager.Instance.Get<MasterData>().Tournament;
			ThriftMasterData.Tournament tournament = masterData[currentTournament.TournamentId];
			if (tournament != null)
			{
				BracketService.GetNextMatch(new TournamentHttpRequestProxy(), tournament.SnovaTournamentId,
				(TournamentUpcomingMatch match, TournamentError error) =>
				{
					if (match != null && error == null)
					{
						CreateTournamentNotification(match, currentTournament, "SELLEVAN");
					}
				});
			}
		}
	}

	public static void CreateTournamentNotification(TournamentUpcomingMatch nextMatch, EventStatus.Event evt, string source)
	{
		var matchParams = new TournamentMatchParams(evt.TournamentId, nextMatch);
		tournamentNotificationSource.CreateMatchNotification(matchParams, evt, source);
	}

	public static void CreateRedirectNotification(string id, string source, string type, string title, string message, long activeTime, long expirationTime, int priority, Const.RedirectType redirectType, string destinationName, int gachaId, int regionId)
	{
		var redirectParams = new RedirectParams(redirectType, destinationName, gachaId, regionId, -1, -1);
		redirectNotificationSource.CreateNotification(id, source, type, title, message, activeTime, expirationTime, priority, redirectParams);
	}

	public static void MarkNotificationAsRead(Notification notification)
	{
		notificationHistory.AddHistory(GetNotificationHistoryKey(notification));
	}

	public static void StoreNotificationHistory()
	{
		// An empty history is never written, so a stored history is never overwritten with an
		// empty one.
		if (!notificationHistory.IsEmpty)
		{
			var serializedValue = JsonConvert.SerializeObject(notificationHistory);
			PlayerPrefs.SetString(storageKey, serializedValue);
		}
	}

	public static void AcknowledgeTournament(TournamentMatchParams matchParams)
	{
		// Each scheduled "TournamentMatch" notification whose handler matches the given match is
		// marked read and removed. Because its id is now in the history, it won't be scheduled
		// again.
		foreach (var notification in NotificationScheduler.GetAllNotifications())
		{
			if (notification.Type == "TournamentMatch")
			{
				var handler = (TournamentMatchNotificationHandler)notification.Handler;
				if (handler != null)
				{
					if (handler.IsNotificationForMatch(matchParams))
					{
						MarkNotificationAsRead(notification);
						NotificationScheduler.RemoveNotification(notification);
					}
				}
			}
		}
	}

	private static void ScheduleNotification(Notification notification)
	{
		// Ids already read are rejected and reported as errors. This keeps a dismissed
		// notification from returning when a source recreates it with the same id.
		if (!notificationHistory.HasHistory(GetNotificationHistoryKey(notification)))
		{
			NotificationScheduler.SetNotification(notification);
			string message = string.Format("Notification created successfully. Notification Id = {0}", notification.Id);
			Log.Info(message);
			Reporting.ReportNotificationCreateSuccess(message);
		}
		else
		{
			string message = string.Format("Notification Id Exists. Notification Id = {0}", notification.Id);
			Log.Warning(message);
			Reporting.ReportNotificationCreateError(message);
		}
	}

	/// <summary>
	/// The history key is the id alone, so ids must be unique across both sources.
	/// </summary>
	private static string GetNotificationHistoryKey(Notification notification)
	{
		return notification.Id;
	}
}

public class NotificationHistory
{
	/// <summary>
	/// Serialized under the JSON name "history". Because it is a set, adding an id that is already
	/// present changes nothing.
	/// </summary>
	[JsonProperty("history")]
	public HashSet<string> readNotification = new HashSet<string>();

	public bool IsEmpty
	{
		get
		{
			return readNotification.Count <= 0;
		}
	}
	public bool HasHistory(string key)
	{
		return readNotification.Contains(key);
	}

	public void AddHistory(string key)
	{
		readNotification.Add(key);
	}
}
