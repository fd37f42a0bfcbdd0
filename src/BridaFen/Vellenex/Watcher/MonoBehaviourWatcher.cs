/*
 * Base watcher that reports on a GameObject through an event channel. Unity lifecycle callbacks
 * become Create, Destroy or Unity events, and a check compares screen position and size with their
 * last values, raising Moving or Resizing when they change. The check runs every quarter second in
 * a coroutine on the WatcherHelper singleton, each frame from Update, or both, depending on the
 * serialized flags. Subclasses override the screen geometry, ComponentName and GetEventObject, and
 * an override of GetEventObject reaches every event. Identity comes from a cached hierarchy path
 * and a CRC32 of path plus name tag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;

namespace BridaFen.Vellenex.Watcher
{
	/**
	* The base class to watch the Unity components.
	*/
	public class MonoBehaviourWatcher: MonoBehaviour, IWatcher
	{
		//==============================================
		// Member variables
		//==============================================
		protected string rootPath;
		/// <summary>
		/// Set by OnEnable and OnDisable and reported by IsInteractable; subclasses compare it with
		/// their component's own state.
		/// </summary>
		protected bool isEnabled;
		protected string _name;
		protected string _id;
		
		/// <summary>
		/// Both start at zero, so the first check raises Moving or Resizing as soon as the position
		/// or size is non-zero.
		/// </summary>
		private Vector2 _oldPosition;
		private Vector2 _oldSize;

		[SerializeField] protected bool enableDiscreteCheck=true;
		[SerializeField] protected bool enableContinuousCheck=false;
		[SerializeField] protected bool enablePositionCheck=true;
		[SerializeField] protected bool enableSizeCheck=true;

		//==============================================
		// EventChannel
		//==============================================
		//For sub-class.
		protected event Action<WatcherEvent> eventChannel;

		protected void RaiseEvent (WatcherEvent wevent)
		{
			if (eventChannel != null) 
				eventChannel(wevent);
		}

		public virtual string ComponentName {
			get {
				return "UnityEngine.MonoBehaviour"; }
		}

		//==============================================
		// UnityEvents
		//==============================================
		private Coroutine _discreteCoroutine;
		private WaitForSeconds _timeToUpdate;
			
		protected virtual void Awake () {
			_timeToUpdate = new WaitForSeconds(0.25f);
			// The coroutine runs on the helper singleton rather than on this object, so OnDestroy
			// stops it explicitly.
			_discreteCoroutine = SingletonComponent<WatcherHelper>.instance.StartDiscreteUpdate(DescreteUpdate());
			
			WatcherEvent wevent = GetEventObject(WatcherEventType.Create);
			RaiseEvent(wevent);
		}
		
		/// <summary>
		/// Raises Create a second time, so a subscriber attached after Awake but before Start still
		/// receives it.
		/// </summary>
		protected virtual void Start() {
			WatcherEvent wevent = GetEventObject(WatcherEventType.Create);
			RaiseEvent(wevent);
		}

		protected virtual void OnBecameInvisible () {
			WatcherEvent wevent = GetUnityEventObject(UnityEventType.BecomeInvisible);
			RaiseEvent (wevent);
		}

		protected virtual void OnBecameVisible () {
			WatcherEvent wevent = GetUnityEventObject(UnityEventType.BecomeVisible);
			RaiseEvent (wevent);
		}

		protected virtual void OnDisable () {
			isEnabled = false;

			WatcherEvent wevent = GetUnityEventObject(UnityEventType.Disable);
			RaiseEvent(wevent);
		}

		protected virtual void OnEnable () {
			isEnabled = true;

			WatcherEvent wevent = GetUnityEventObject(UnityEventType.Enable);
			RaiseEvent(wevent);
		}

		protected virtual void OnDestroy () {
			WatcherEvent wevent = GetEventObject (WatcherEventType.Destroy);
			RaiseEvent (wevent);

			// The field is cleared after stopping, so the helper is asked to stop this coroutine
			// only once.
			if (_discreteCoroutine != null) {
				SingletonComponent<WatcherHelper>.instance.StopDiscreteUpdate(_discreteCoroutine);
				_discreteCoroutine = null;
			}
		}
		
		//==============================================
		// WATCHER EVENT
		//==============================================
		protected WatcherEvent GetCustomEventObject(CustomEventType type) {
			WatcherEvent wevent = GetEventObject();
			wevent.EventType = WatcherEventType.Custom;
			wevent.Content = new CustomEvent(type);
			return wevent;
		}

		protected WatcherEvent GetUnityEventObject(UnityEventType type) {
			WatcherEvent wevent = GetEventObject();
			wevent.EventType = WatcherEventType.Unity;
			wevent.Content = new UnityEvent(type);
			return wevent;
		}

		protected WatcherEvent GetEventObject (WatcherEventType type) {
			WatcherEvent wevent = GetEventObject();
			wevent.EventType = type;
			return wevent;
		}

		/// <summary>
		/// Every event helper above goes through this overload, so overriding it changes all events
		/// this watcher raises.
		/// </summary>
		protected virtual WatcherEvent GetEventObject () {
			return new WatcherEvent (this);
		}
		
		/// <summary>
		/// Loops forever at the quarter-second interval. With the discrete flag off it keeps
		/// waiting without checking, so turning the flag on later resumes checks without restarting
		/// the coroutine.
		/// </summary>
		protected virtual IEnumerator DescreteUpdate () {
			while (true) {
				if (!enableDiscreteCheck) {
					yield return _timeToUpdate;
				} else {
					TimeCheck();
					yield return _timeToUpdate;							
				}
			}
		}

		void Update () {
			if (!enableContinuousCheck)
				return;		
			
			TimeCheck();
		}
		
		protected virtual void TimeCheck () {
			//Position
			if (enablePositionCheck)
				CheckCurrentPosition();
			
			//Size
			if (enableSizeCheck)
				CheckCurrentSize();
		}
		
		/// <summary>
		/// Compares exact floats, so any sub-pixel change raises Moving. A move from (100, 200) to
		/// (100, 200.5) raises one event and stores the new value.
		/// </summary>
		protected virtual void CheckCurrentPosition() {
			Vector2 pos = ScreenPosition;

			if (_oldPosition != pos) {
				_oldPosition = pos;

				WatcherEvent wevent = GetCustomEventObject(CustomEventType.Moving);
				RaiseEvent(wevent);
			}
		}
		
		protected virtual void CheckCurrentSize() {
			Vector2 size = ScreenSize;

			if (_oldSize != size) {
				_oldSize = size;
				
				WatcherEvent wevent = GetCustomEventObject(CustomEventType.Resizing);
				RaiseEvent(wevent);
			}
		}
		
		//==============================================
		// ATTRIBUTES
		//==============================================
		//===============
		// Properly
		//===============
		public virtual string ID { 
			get {
				if (string.IsNullOrEmpty(_id)) {
					// CRC32 of path plus name tag, upper-cased and cached, so a later rename or
					// reparent does not change it.
					_id = CheckUtility.ComputeCRC32(Path + NameTag).ToUpper();
				}
					
				return _id;
			} 
		}
		
		public virtual string Path { 
			get { 
				// Built once by walking up the parents and inserting each name in front. A button
				// named OK under Panel under Canvas gives
				// "/Canvas/Panel/OK:UnityEngine.UI.Button".
				if (rootPath == null) {
					Transform objectTransform = transform;
					StringBuilder builder = new StringBuilder();
					builder.Append(":");
					builder.Append(ComponentName);

					while (objectTransform != null) {
						builder.Insert(0, objectTransform.name);
						builder.Insert(0, "/");
						objectTransform = objectTransform.parent;
					}

					rootPath = builder.ToString();
				}
					
				return rootPath; 
			} 
		}

		public virtual string NameTag
		{
			get {
				if (string.IsNullOrEmpty(_name)) {
					// Caches the GameObject's name on the first read when no name is stored yet.
					_name = gameObject.name;
				}
				
				return _name;
			}
		}

		public virtual object Target
		{ 
			get {
				return gameObject;
			}
		}
		
		public virtual bool IsInteractable { 
			get { 
				return isEnabled; 
			} 
		}			

		public virtual void RefreshState () {
			WatcherEvent wevent = GetCustomEventObject(CustomEventType.Refresh);
			RaiseEvent(wevent);
		}

		//===============
		// VIEW
		//===============
		
		public virtual Vector2 ScreenPosition { 
			get {
				return Vector2.zero; 
			}
		}


		public virtual Vector2 ScreenSize {
			get {
				return Vector2.zero; 
			}
		}

		public virtual Rect ScreenRect {
			get {
				return new Rect ();
			}
		}

		public virtual Rect VisibleRect {
			get {
				return new Rect ();
			}
		}

		//===============
		// EVENT 
		//===============
		public virtual void Subscribe (Action<WatcherEvent> action) {
			eventChannel += action;
		}

		public virtual void Unsubscribe (Action<WatcherEvent> action) {
			eventChannel -= action;
		}

		//===============
		// CUSTOM EVENT
		//===============
		public void Custom_OnClick () {
			WatcherEvent wevent = GetCustomEventObject(CustomEventType.OnClick);
			RaiseEvent(wevent);
		}

		public void Custom_OnSwipe (Vector2 direction) {
			WatcherEvent wevent = null;

			// The checks run in order and each match replaces the previous one, so vertical wins.
			// (1, -1) raises OnSwipeDown, and (0, 0) raises nothing.
			if (direction.x > 0)
				wevent = GetCustomEventObject(CustomEventType.OnSwipeRight);

			if (direction.x < 0)
				wevent = GetCustomEventObject(CustomEventType.OnSwipeLeft);

			if (direction.y > 0)
				wevent = GetCustomEventObject(CustomEventType.OnSwipeUp);

			if (direction.y < 0)
				wevent = GetCustomEventObject(CustomEventType.OnSwipeDown);

			if (wevent == null)
				return;

			RaiseEvent(wevent);
		}
	}
}
