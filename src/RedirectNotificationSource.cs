using UnityEngine;
using System;
using BridaFen.InGameNotification;

/// <summary>
/// Redirect notification source.
/// </summary>
public class RedirectNotificationSource : INotificationSource
{
	
	/// <summary>
	/// Listeners receive each built notification; with none attached, CreateNotification builds it
	/// and drops it.
	/// </summary>
	public event Action<Notification> OnCreate;
	
	/// <summary>
	/// Creates the redirect notification.
	/// </summary>
	/// <param name="source">Source.</param>
	/// <param name="type">Type.</param>
	/// <param name="title">Title.</param>
	/// <param name="message">Message.</param>
	/// <param name="activeTime">Active time.</param>
	/// <param name="expirationTime">Expiration time.</param>
	public void CreateNotification(string id, string source, string type, string title, string message, long activeTime, long expirationTime, int priority, RedirectParams redirectParam)
	{
		// Each notification gets its own handler carrying the redirect params, so a tap redirects
		// with the values given at creation.
		RedirectNotificationHandler handler = new RedirectNotificationHandler(redirectParam);
		Notification notification = new Notification(id, source, type, title, message, activeTime, expirationTime, priority, handler);
		if (OnCreate != null)
		{
			OnCreate(notification);
		}
	}
}
