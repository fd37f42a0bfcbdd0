/*
 * Generic base for watchers of one component type T. Awake finds a camera and the component before
 * the base setup, and screen geometry comes from projecting the component's transform through that
 * camera.
 */
using UnityEngine;
using BridaFen.Vellenex.Utilities;

namespace BridaFen.Vellenex.Watcher.Unity
{
	public abstract class ComponentWatcher<T>: MonoBehaviourWatcher where T:Component
	{
		protected Camera myCamera;
		protected T component;
		
		protected override void Awake () {
			// Both are set before base.Awake, which starts polling and raises Create, so geometry
			// checks and events can already read them.
			GetCamera();		
			component = GetComponent<T>();
			base.Awake();
		}

		protected void GetCamera () {
			if (myCamera != null) return;
	
			// Tries three lookups in order and keeps the first camera found; a camera that is
			// already set is kept.
			myCamera = ComponentUtility.GetComponentUp<Camera>(this);
			if (myCamera != null) return;
			
			myCamera = ComponentUtility.GetComponentDown<Camera>(this);
			if (myCamera != null) return;

			myCamera = ComponentUtility.GetComponentUpWide<Camera>(this);
		}

		protected Vector2 GetRelativeScreenPosition(Transform refTransform) {
			return RectTransformUtility.WorldToScreenPoint(myCamera, refTransform.position);
		}
				
		public override string ComponentName {
			get {
				return "UnityEngine.Component"; 
			}
		}

		public override object Target {
			get { return (object) component; }
		}

		public override Vector2 ScreenPosition {
			get {
				if (myCamera == null) return Vector2.zero;

				Vector2 vpos = RectTransformUtility.WorldToScreenPoint(myCamera, component.transform.position);
				
				// Subtracting from ScreenUtility.height mirrors y, because WorldToScreenPoint
				// counts from the bottom edge.
				vpos.y = ScreenUtility.height - vpos.y;
							
				return vpos; 
			}
		}

		public override Vector2 ScreenSize {
			get { 
				return component.transform.localScale;
			}
		}

		public override Rect ScreenRect {
			get {
				Vector2 pos = ScreenPosition;
				Vector2 size = ScreenSize;
				
				float x = pos.x - size.x;
				float y = pos.y - size.y;
				
				return new Rect (x, y, size.x, size.y);
			}
		}

		public override Rect VisibleRect {
			get {
				return ScreenRect;
			}
		}
	}
}
