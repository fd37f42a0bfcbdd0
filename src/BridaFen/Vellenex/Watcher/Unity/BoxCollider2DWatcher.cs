/*
 * Watches a 2D box collider. Each polling pass also mirrors the collider's enabled flag as Enable
 * or Disable events, and the screen size and rect come from projecting the box corners through the
 * camera that was found.
 */
using UnityEngine;

namespace BridaFen.Vellenex.Watcher.Unity
{
	public class BoxCollider2DWatcher : ComponentWatcher<BoxCollider2D>
	{
		
		protected override void TimeCheck () {	
			base.TimeCheck();
			CheckEnabled();
		}
		
		protected virtual void CheckEnabled () {
			// Unity sends no message when a collider is toggled, so polling compares the flags
			// instead. OnEnable and OnDisable update isEnabled, so each change is reported once.
			if (isEnabled != component.enabled) {
				if (component.enabled)
					OnEnable();
				else
					OnDisable();
			}
		}
		
		public override string ComponentName {
			get {
				return "UnityEngine.BoxCollider2D"; 
			}
		}

		// MonoBehaviourWatcher Overrides
		public override Vector2 ScreenSize {
			get {
				// Offset and size are taken in the collider's local space and transformed to world;
				// corners go in order bottom-left, bottom-right, top-right, top-left.
				Vector3 pos0 = new Vector3 (
					component.offset.x - component.size.x / 2f, 
					component.offset.y - component.size.y / 2f);
				Vector3 pos1 = new Vector3 (
					component.offset.x + component.size.x / 2f, 
					component.offset.y - component.size.y / 2f);
				Vector3 pos2 = new Vector3 (
					component.offset.x + component.size.x / 2f, 
					component.offset.y + component.size.y / 2f);
				Vector3 pos3 = new Vector3 (
					component.offset.x - component.size.x / 2f, 
					component.offset.y + component.size.y / 2f);

				if (myCamera == null)
					return Vector2.zero;

				pos0 = myCamera.WorldToScreenPoint (component.transform.TransformPoint (pos0));
				pos1 = myCamera.WorldToScreenPoint (component.transform.TransformPoint (pos1));
				pos2 = myCamera.WorldToScreenPoint (component.transform.TransformPoint (pos2));
				pos3 = myCamera.WorldToScreenPoint (component.transform.TransformPoint (pos3));

				// Edges are measured between projected corners, so a box turned in the screen
				// plane keeps its edge lengths. A 2 by 1 box under a camera showing 100 pixels per
				// unit gives (200, 100).
				float width = Vector2.Distance (pos0, pos1);
				float height = Vector2.Distance (pos1, pos2);

				return new Vector2 (width, height);
			}
		}

		public override Rect ScreenRect {
			get {
				float x = ScreenPosition.x - ScreenSize.x / 2f;
				float y = ScreenPosition.y - ScreenSize.y / 2f;

				return new Rect (x, y, ScreenSize.x, ScreenSize.y);
			}
		}
	}
}
