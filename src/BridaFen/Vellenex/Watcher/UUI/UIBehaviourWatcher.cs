/*
 * Watches a UIBehaviour component of type T and reports its state as watcher events. Awake
 * resolves the surrounding context once (canvas chain, canvas group, event system and camera)
 * before base.Awake runs. On each TimeCheck the watcher compares the component's enabled flag and
 * a combined interactable state with cached values, and raises OnEnable/OnDisable or an
 * interactable event only when something changed. Screen geometry is derived from ScreenRect, and
 * VisibleRect clips it to the root canvas or screen. Subclasses supply isComponentInteractable and
 * build UI events with the GetUnityUIEventObject overloads.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

using BridaFen.Vellenex.Utilities;

namespace BridaFen.Vellenex.Watcher.UUI
{
    /// <summary>
    /// UIBehaviourを継承したコンポーネントを代理するWatcher
    /// </summary>
    public abstract class UIBehaviourWatcher<T> : MonoBehaviourWatcher, IWatcher where T : UIBehaviour
    {
        /// <summary>
        /// Canvas chain from the nearest canvas up to the root; VisibleRect reads its last entry as
        /// the root.
        /// </summary>
        [SerializeField]
        protected List<Canvas> parentCanvasList;

        /// <summary>
        /// Nearest canvas; a value set in the Inspector is kept, otherwise GetCanvas finds it by an
        /// upward search.
        /// </summary>
        [SerializeField]
        protected Canvas canvas;

        /// <summary>
        /// Re-searched upward in Awake and on every interactable check, so an Inspector value is
        /// overwritten.
        /// </summary>
        [SerializeField]
        protected CanvasGroup canvasGroup;

        /// <summary>
        /// An Inspector value is kept; otherwise GetEventSystem fills it.
        /// </summary>
        [SerializeField]
        protected EventSystem eventSystem;

        /// <summary>
        /// Stays null for overlay canvases, where screen conversion needs no camera.
        /// </summary>
        [SerializeField]
        protected Camera canvasCamera;

        protected T uibehaviour;

        /// <summary>
        /// True when the root canvas renders in either screen-space mode; VisibleRect then clips
        /// against the canvas size instead of the screen.
        /// </summary>
        protected bool isScreenSpace;

        /// <summary>
        /// Last reported interactable state; CheckInteractable raises an event only when the
        /// freshly computed value differs.
        /// </summary>
        protected bool _isInteractable = true;


        /// /////////////////////////////////
        /// Monobehavior
        /// /////////////////////////////////
        protected override void Awake()
        {
            // The list is recreated here, so any serialized contents are discarded before
            // GetCanvas refills it.
            this.parentCanvasList = new List<Canvas>();

            // GetCanvas must run before GetCanvasCamera, which reads the canvas found here.
            this.GetCanvas();
            this.GetCanvasGroup();
            this.GetEventSystem();
            this.GetCanvasCamera();

            // _isInteractable still holds its initial true here, so this seeds the cache with the
            // base isEnabled flag.
            this._isInteractable = IsInteractable;

            this.uibehaviour = GetComponent<T>();

            base.Awake();
        }
        

        /// <summary>
        /// Keeps an assigned canvas as is, else searches upward; then records the chain from that
        /// canvas up to the root, last entry being the root.
        /// </summary>
        protected void GetCanvas()
        {
            if (this.canvas == null) { this.canvas = ComponentUtility.GetComponentUp<Canvas>(this); }

            // Without a canvas the chain stays empty and isScreenSpace stays false, so VisibleRect
            // returns an empty Rect.
            if (this.canvas == null) { return; }

            var scanCanvas = this.canvas;
            this.parentCanvasList.Add(scanCanvas);

            // Climbs from each canvas's parent transform; for a nested canvas under a root, the
            // list ends as [nested, root].
            while (!scanCanvas.isRootCanvas)
            {
                scanCanvas = ComponentUtility.GetComponentUp<Canvas>(scanCanvas.transform.parent);
                this.parentCanvasList.Add(scanCanvas);
            }

            // The root's render mode decides screen space, since nested canvases follow their
            // root's mode.
            switch (scanCanvas.renderMode)
            {
                case RenderMode.ScreenSpaceCamera:
                case RenderMode.ScreenSpaceOverlay:
                    this.isScreenSpace = true;
                    break;

                default:
                    this.isScreenSpace = false;
                    break;
            }
        }


        protected void GetCanvasGroup()
        {
            // Nearest CanvasGroup found upward, or null; a null group counts as interactable in
            // CheckInteractable.
            this.canvasGroup = ComponentUtility.GetComponentUp<CanvasGroup>(this);
        }


        protected void GetEventSystem()
        {
            // The search stops at the first hit: the assigned value, an upward search, a wide
            // upward search, a downward search, and only then the scene-wide FindObjectOfType.
            if (this.eventSystem != null) { return; }

            this.eventSystem = ComponentUtility.GetComponentUp<EventSystem>(this);
            if (this.eventSystem != null) { return; }

            this.eventSystem = ComponentUtility.GetComponentUpWide<EventSystem>(this);
            if (this.eventSystem != null) { return; }

            this.eventSystem = ComponentUtility.GetComponentDown<EventSystem>(this);
            if (this.eventSystem != null) { return; }

            this.eventSystem = FindObjectOfType<EventSystem>();
        }


        protected void GetCanvasCamera()
        {
            if (this.canvas == null) { return; }
            // Overlay canvases need no camera, so canvasCamera stays null and WorldToScreenPoint
            // treats positions as already in screen pixels.
            if (this.canvas.renderMode == RenderMode.ScreenSpaceOverlay) { return; }

            // The canvas's own worldCamera wins; otherwise up, wide-up and down searches follow,
            // and the camera stays null if all fail.
            if (this.canvas.worldCamera != null)
            {
                this.canvasCamera = this.canvas.worldCamera;
                return;
            }

            this.canvasCamera = ComponentUtility.GetComponentUp<Camera>(this);
            if (this.canvasCamera != null) { return; }

            this.canvasCamera = ComponentUtility.GetComponentUpWide<Camera>(this);
            if (this.canvasCamera != null) { return; }

            this.canvasCamera = ComponentUtility.GetComponentDown<Camera>(this);
        }


        protected Vector2 GetRelativeScreenPosition(Transform refTransform)
        {
            // Projects the transform's world position through canvasCamera into screen pixels, so
            // it relies on Awake having resolved the camera.
            return RectTransformUtility.WorldToScreenPoint(this.canvasCamera, refTransform.position);
        }


        protected override void TimeCheck()
        {
            // Enabled state is checked before interactability, so when both change in one tick
            // their events are raised in that order.
            base.TimeCheck();

            CheckEnable();
            CheckInteractable();
        }


        protected virtual void CheckInteractable()
        {
            // UIBehavior側にCanvasGroupがくっついてた場合、基底の判定が先に動いてしまうため再度取得
            GetCanvasGroup();

            // The combined value is true only if the component, the event system and the canvas
            // group all allow interaction, and a missing event system or group does not block it.
            // Example: component true, event system disabled and group null gives false.
            var compInteractable = isComponentInteractable;

            var eventSystemInteractable = (eventSystem == null || eventSystem.enabled == true);
            var canvasGroupInteractable = (canvasGroup == null || canvasGroup.interactable == true);
            var newInteractable = compInteractable && eventSystemInteractable && canvasGroupInteractable;

            // Events fire only on a change; OnInteractable and OnNonInteractable also update the
            // cache, so a steady state raises nothing on later ticks.
            if (this._isInteractable != newInteractable)
            {
                if (newInteractable == true)
                {
                    OnInteractable();
                }
                else
                {
                    OnNonInteractable();
                }
            }
        }


        protected virtual void CheckEnable()
        {
            // When the base enabled flag differs from the component's own enabled flag, calls
            // OnEnable or OnDisable to match the component; relies on a T found on the same
            // GameObject in Awake.
            if (isEnabled != uibehaviour.enabled)
            {
                if (uibehaviour.enabled) { OnEnable(); } else { OnDisable(); }
            }
        }


        /// /////////////////////////////////
        /// IWatcher
        /// /////////////////////////////////
        public abstract bool isComponentInteractable { get; }


        public override string ComponentName { get { return "UnityEngine.UIBehaviourWatcher<T>"; } }


        protected virtual void OnInteractable()
        {
            // The cache is updated before raising, so IsInteractable already agrees with the
            // event.
            this._isInteractable = true;

            var eventObject = GetUnityUIEventObject(UnityUIEventType.OnInteractable);
            RaiseEvent(eventObject);
        }


        protected virtual void OnNonInteractable()
        {
            this._isInteractable = false;

            var eventObject = GetUnityUIEventObject(UnityUIEventType.OnNonInteractable);
            RaiseEvent(eventObject);
        }


        /// <summary>
        /// Builds a base event from GetEventObject, marks it as a UI event and attaches the UI
        /// event kind; the overloads below add one argument of the matching value type.
        /// </summary>
        protected WatcherEvent GetUnityUIEventObject(UnityUIEventType type)
        {
            var evt = GetEventObject();
            evt.EventType = WatcherEventType.UnityUI;
            evt.Content = new UnityUIEvent(type);

            return evt;
        }


        protected WatcherEvent GetUnityUIEventObject(UnityUIEventType type, bool val)
        {
            var evt = GetEventObject();
            evt.EventType = WatcherEventType.UnityUI;
            evt.Content = new UnityUIEvent(type, val);

            return evt;
        }


        protected WatcherEvent GetUnityUIEventObject(UnityUIEventType type, float val)
        {
            var evt = GetEventObject();
            evt.EventType = WatcherEventType.UnityUI;
            evt.Content = new UnityUIEvent(type, val);

            return evt;
        }


        protected WatcherEvent GetUnityUIEventObject(UnityUIEventType type, Vector2 val)
        {
            var evt = GetEventObject();
            evt.EventType = WatcherEventType.UnityUI;
            evt.Content = new UnityUIEvent(type, val);

            return evt;
        }


        protected WatcherEvent GetUnityUIEventObject(UnityUIEventType type, string val)
        {
            var evt = GetEventObject();
            evt.EventType = WatcherEventType.UnityUI;
            evt.Content = new UnityUIEvent(type, val);

            return evt;
        }


        public override object Target { get { return uibehaviour;} }


        /// <summary>
        /// True only while the watcher is enabled and the last computed interactable state is true.
        /// </summary>
        public override bool IsInteractable { get { return isEnabled && _isInteractable; } }


        /// <summary>
        /// 画面上での中心座標
        /// </summary>
        public override Vector2 ScreenPosition
        {
            get
            {
                // Example: ScreenRect (100, 200, 50, 40) gives the centre (125, 220); without a
                // canvas it returns (0, 0).
                if (this.canvas == null) { return Vector2.zero; }

                var rect = this.ScreenRect;
                var x = rect.x + rect.width / 2;
                var y = rect.y + rect.height / 2;

                return new Vector2(x, y);
            }
        }


        /// <summary>
        /// 画面ピクセル座標での幅
        /// </summary>
        public override Vector2 ScreenSize
        {
            get
            {
                // Zero without a canvas, otherwise the ScreenRect width and height.
                if (this.canvas == null) { return Vector2.zero; }

                var rect = this.ScreenRect;

                return new Vector2(rect.width, rect.height);
            }
        }


        /// <summary>
        /// ScreenRectのうち、キャンバスに含まれている部分のみのヒットする領域
        /// </summary>
        public override Rect VisibleRect
        {
            get
            {
                // An empty chain means no canvas was found, so the visible area is empty.
                if (this.parentCanvasList.Count <= 0) { return new Rect(); }

                var rootCanvas = this.parentCanvasList[this.parentCanvasList.Count - 1];
                var canvasRect = (rootCanvas.transform as RectTransform).rect;
                var canvasScale = rootCanvas.scaleFactor;

                var screenRect = ScreenRect;
                var screenWidth = ScreenUtility.width;
                var screenHeight = ScreenUtility.height;

                // Screen-space canvases clip against the root canvas size times its scale factor
                // rather than the reported screen size.
                if (this.isScreenSpace)
                {
                    screenWidth = canvasRect.width * canvasScale;
                    screenHeight = canvasRect.height * canvasScale;
                }

                // Clamping each edge into bounds and taking the difference gives the on-screen
                // part. Example: with bounds 1080x1920, ScreenRect (-100, 50, 300, 100) gives
                // edges 0 to 200 and 50 to 150, so (0, 50, 200, 100).
                var rectMinX = Mathf.Clamp(screenRect.x, 0, screenWidth);
                var rectMinY = Mathf.Clamp(screenRect.y, 0, screenHeight);
                var rectMaxX = Mathf.Clamp(screenRect.x + screenRect.width, 0, screenWidth);
                var rectMaxY = Mathf.Clamp(screenRect.y + screenRect.height, 0, screenHeight);

                var rectWidth = Mathf.Abs(rectMaxX - rectMinX); 
                var rectHeight = Mathf.Abs(rectMaxY - rectMinY);

                // A rect lying wholly outside clamps to zero width or height and yields an empty
                // Rect.
                if (rectWidth <= 0) { return new Rect(); }
                if (rectHeight <= 0) { return new Rect(); }

                return new Rect(rectMinX, rectMinY, rectWidth, rectHeight);
            }
        }
    }
}
