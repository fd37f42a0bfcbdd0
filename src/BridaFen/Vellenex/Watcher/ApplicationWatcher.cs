/*
 * Turns Unity's application callbacks (start, focus, pause, quit) into ApplicationEvent
 * notifications for subscribers. It remembers the last type raised so that RefreshState can repeat
 * it on demand.
 */
using UnityEngine;
using System;

namespace BridaFen.Vellenex.Watcher
{
	public class ApplicationWatcher : MonoBehaviour
	{
		private event Action<ApplicationEvent> _event;

		private bool _forceMode = true;
		private ApplicationEventType _state;

		private void Start ()
		{
			RaiseEvent(ApplicationEventType.Start);
		}

		private void OnApplicationFocus (bool focusStatus)
		{
			if (focusStatus) RaiseEvent(ApplicationEventType.FocusOn);
			else RaiseEvent(ApplicationEventType.FocusOff);
		}

		private void OnApplicationPause (bool pauseStatus)
		{
			if (pauseStatus) RaiseEvent(ApplicationEventType.PauseOn);
			else RaiseEvent(ApplicationEventType.PauseOff);
		}

		private void OnApplicationQuit ()
		{
			RaiseEvent(ApplicationEventType.Quit);
		}
		
		
		//==============================================
		// EVENTS
		//==============================================
		public void RefreshState()
		{
			// Lets a subscriber that joined late learn the current state. Before any callback has
			// fired, this sends the enum's default value.
			RaiseEvent (_state);
		}

		protected void RaiseEvent (ApplicationEventType type)
		{
			_state = type;

			ApplicationEvent apev = new ApplicationEvent ();
			apev.EventType = type;

			if (_event != null) _event (apev);
		}

		/// <summary>
		/// Unlike the type overload, this forwards a prepared event without updating the remembered
		/// state.
		/// </summary>
		protected void RaiseEvent (ApplicationEvent wevent)
		{
			if (_event != null) _event (wevent);
		}

		public virtual void Subscribe (Action<ApplicationEvent> action)
		{
			_event += action;
		}

		public virtual void Unsubscribe (Action<ApplicationEvent> action)
		{
			_event -= action;
		}
	}
}
