/*
 * Shows the scheduler's first active notification in a header that plays show and hide Animator
 * states. The scheduler's change event starts a coroutine that waits for any running animation,
 * then either fills the texts and shows the header or clears and hides it. Clicks dismiss the
 * current notification, marking it read and removing it from the scheduler. Update refreshes the
 * countdown and advances the scheduler clock once per interval.
 */
using System.Collections;
using BridaFen.InGameNotification;
using BridaFen.Supernova.Client;
using UnityEngine;
using UnityEngine.UI;

public class NotificationView : MonoBehaviour
{
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text message;
	[SerializeField]
	private Text timeLabel;
	[SerializeField]
	private float updateInterval = 1.0f;
	[SerializeField]
	private float animationDuration = 0.3f;
	[SerializeField]
	private string showAnimationKey = "show";
	[SerializeField]
	private string hideAnimationKey = "hide";

	private float nextUpdateTime;

	private Notification currentNotification;
	private NotificationScheduler scheduler;

	private Canvas canvas;

	public bool IsShowing { get; private set; }
	public bool IsAnimating { get; private set; }

	private void Awake()
	{
		canvas = GetComponent<Canvas>();
		ActivateCanvasElements(false);
	}

	private void ActivateCanvasElements(bool state)
	{
		canvas.enabled = state;
		// The canvas's world camera is switched along with the canvas, so a hidden header renders
		// nothing.
		canvas.worldCamera.enabled = state;
	}

	public void SetScheduler(NotificationScheduler scheduler)
	{
		this.scheduler = scheduler;
		this.scheduler.OnFirstAciveNotificationChanged += Show;
	}

	private void Show(Notification notification)
	{
		StartCoroutine(ShowCoroutine(notification));
	}

	private IEnumerator ShowCoroutine(Notification notification)
	{		
		if (notification != null)
		{			
			string notificationMessage = string.Format("Showing Notification. Notification Id = {0}", notification.Id);
			Log.Info(notificationMessage);
			Reporting.ReportNotificationCreateSuccess(notificationMessage);
		}
		// Waiting here keeps a new notification from cutting into a show or hide animation midway.
		while (IsAnimating)
		{
			yield return 0;
		}
		yield return StartCoroutine(SetNotification(notification));
	}

	public void OnNotificationClick()
	{
		DismissNotification(true);
	}

	public void OnDismissClick()
	{
		DismissNotification(false);
	}

	private void DismissNotification(bool triggerNotification)
	{
		// Clicks during an animation, or with nothing shown, are ignored.
		if (IsAnimating || currentNotification == null)
		{
			return;
		}

		// The hide starts, then the notification is triggered if clicked, marked read and removed
		// from the scheduler.
		StartCoroutine(PlayAnimation(false));

		if (triggerNotification)
		{
			currentNotification.TriggerNotification();
		}
		BBNotificationFactory.MarkNotificationAsRead(currentNotification);
		scheduler.RemoveNotification(currentNotification);
	}

	private IEnumerator SetNotification(Notification notification)
	{
		currentNotification = notification;

		// A null notification means nothing is active: the header hides if it is showing, and all
		// three texts are cleared.
		if (currentNotification == null)
		{
			if (IsShowing)
			{
				yield return StartCoroutine(PlayAnimation(false));
			}

			title.text = string.Empty;
			message.text = string.Empty;
			timeLabel.text = string.Empty;
		}
		else
		{
			title.text = currentNotification.Title;
			message.text = currentNotification.Message;
			timeLabel.text = GetTimeString(notification);

			if (!IsShowing)
			{
				yield return StartCoroutine(PlayAnimation(true));
			}
		}
		yield return 0;
	}

	private string GetTimeString(Notification notification)
	{
		if (notification == null)
		{
			return string.Empty;
		}
		var timeSpan = TimeHelper.GetTimeSpanUntil(notification.ExpirationTime);
		return TimeHelper.TimeSpanToString(timeSpan);
	}

	private IEnumerator PlayAnimation(bool show)
	{
		if (show)
		{
			ActivateCanvasElements(true);
		}

		IsAnimating = true;
		// IsShowing changes at the start of the animation, not at its end.
		IsShowing = show;

		var key = show ? showAnimationKey : hideAnimationKey;
		animator.CrossFade(key, 0);
		// IsAnimating is timed by animationDuration, not by the Animator clip itself.
		yield return new WaitForSeconds(animationDuration);

		IsAnimating = false;
		if (!show)
		{
			ActivateCanvasElements(false);
		}

	}

	private void Update()
	{
		// Runs at most once per updateInterval, every second by default, and only after a
		// scheduler is set.
		if (Time.time > nextUpdateTime && scheduler != null)
		{
			nextUpdateTime = Time.time + updateInterval;

			if (currentNotification != null)
			{
				timeLabel.text = GetTimeString(currentNotification);
			}

			// Advancing the scheduler clock is skipped while an animation runs.
			if (!IsAnimating)
			{
				//this is teh UTC time.
				scheduler.UpdateCurrentTime(ServerTime.CurrentServerTime.ToUniversalTime().DateToUnix());
			}
		}
	}

	private void OnDestroy()
	{
		scheduler.OnFirstAciveNotificationChanged -= Show;
	}
}
