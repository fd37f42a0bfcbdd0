/*
 * Creates the notification header under this singleton and connects it to the factory's scheduler.
 * It then starts a tournament lookup, and saves the read history when destroyed.
 */
using UnityEngine;
using BridaFen.InGameNotification;
using BridaFen.MVP;

public class BBNotification : Singleton<BBNotification>
{
	private NotificationView notificationHeader;

	private void Awake()
	{
		var prefab = Resources.Load("Notification/NotificationHeader") as GameObject;
		var instance = GameObject.Instantiate(prefab) as GameObject;
		notificationHeader = instance.GetComponent<NotificationView>();
		instance.transform.SetParent(transform);
		instance.transform.localScale = Vector3.one;
		instance.transform.localPosition = Vector3.zero;

		// Init must run before SetScheduler, because Init creates the scheduler that the view
		// subscribes to.
		BBNotificationFactory.Init();
		notificationHeader.SetScheduler(BBNotificationFactory.NotificationScheduler);
		BBNotificationFactory.FetchTournamentNotification();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		BBNotificationFactory.StoreNotificationHistory();
	}
}
