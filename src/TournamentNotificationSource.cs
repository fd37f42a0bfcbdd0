/*
 * Builds an in-game notification for an upcoming tournament match and passes it to OnCreate
 * subscribers; the notification carries a match handler that opens the match when triggered.
 * Invalid match params produce a logged and reported warning instead.
 */
using System;
using UnityEngine;
using BridaFen.InGameNotification;
using BridaFen.LocalNotifications;

/// <summary>
/// Tournament notification source.
/// </summary>
public class TournamentNotificationSource : INotificationSource
{
	
	public event Action<Notification> OnCreate;
	
	/// <summary>
	/// Creates the match notification.
	/// </summary>
	/// <param name="matchParams">Match parameters.</param>
	public void CreateMatchNotification(TournamentMatchParams matchParams, EventStatus.Event evt, string dataSource)
	{
		// A null matchParams, a null MatchId or an empty MatchId all fall through to the warning
		// branch.
		if (matchParams != null && matchParams.MatchId != null && matchParams.MatchId.Length > 0)
		{
			var title = BBLocalization.Get("notification_title_next_match");
			var message = String.Format(BBLocalization.Get("notification_message_next_match"), matchParams.OpponentName);
			// The id joins the match id and data source, so match "m1" from source "push" gives
			// "tournament_match_m1_push".
			var id = String.Format("tournament_match_{0}_{1}", matchParams.MatchId, dataSource);
			var activeTime = matchParams.StartDateTime.DateToUnix();
			var expirationTime = matchParams.EndDateTime.DateToUnix();
			var handler = new TournamentMatchNotificationHandler(matchParams, evt);
			var notification = new Notification(id, dataSource, "TournamentMatch", title, message, activeTime, expirationTime, 2, handler);
			
			if (OnCreate != null)
			{
				OnCreate(notification);
			}			
		}
		else
		{
			// matchParams may be null here, so the message reads MatchId only when it is not null.
			var error = string.Format("Trying to create tournament notification with invalid match params. MathcId = {0}", matchParams != null ? matchParams.MatchId : null);
			
			Log.Warning(error);
			Reporting.ReportNotificationCreateError(error);
		}
	}
}
