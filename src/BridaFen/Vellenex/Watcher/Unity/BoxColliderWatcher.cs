/*
 * Watches a 3D box collider. Polling also turns changes of the collider's enabled flag into Enable
 * or Disable events, and the screen size comes from projecting one face of the box.
 */
using UnityEngine;

namespace BridaFen.Vellenex.Watcher.Unity
{
	public class BoxColliderWatcher : ComponentWatcher<BoxCollider>
	{
		
		protected override void TimeCheck () {
			base.TimeCheck();
			CheckEnabled();
		}
		
		protected virtual void CheckEnabled () {
			if (isEnabled != component.enabled) {
				if (component.enabled)
					OnEnable();
				else
					OnDisable();
			}
		}
		
		public override string ComponentName {
			get {
				return "UnityEngine.BoxCollider"; 
			}
		}

		public override Vector2 ScreenSize {
			get {
				// Returns a size of one by one, not zero, when the collider or camera is missing.
				if (component == null) return Vector2.one;
				if (myCamera == null) return Vector2.one;
				
				// The center and size are scaled axis by axis by lossyScale but not rotated. The
				// corners lie in the box's z plane, so only the face parallel to the xy plane is
				// projected.
				Vector3 center = base.gameObject.transform.position;
				center.x += base.gameObject.transform.lossyScale.x * component.center.x;
				center.y += base.gameObject.transform.lossyScale.y * component.center.y;
				center.z += base.gameObject.transform.lossyScale.z * component.center.z;

				float x = base.gameObject.transform.lossyScale.x * component.size.x;
				float y = base.gameObject.transform.lossyScale.y * component.size.y;

				Vector3 pos0 = new Vector3 (
					center.x - x / 2f, 
					center.y - y / 2f, 
					center.z);
				Vector3 pos1 = new Vector3 (
					center.x + x / 2f, 
					center.y - y / 2f, 
					center.z);
				Vector3 pos2 = new Vector3 (
					center.x + x / 2f, 
					center.y + y / 2f, 
					center.z);
				Vector3 pos3 = new Vector3 (
					center.x - x / 2f, 
					center.y + y / 2f, 
					center.z);

				pos0 = myCamera.WorldToScreenPoint (pos0);
				pos1 = myCamera.WorldToScreenPoint (pos1);
				pos2 = myCamera.WorldToScreenPoint (pos2);
				pos3 = myCamera.WorldToScreenPoint (pos3);

				float width = Vector2.Distance (pos0, pos1);
				float height = Vector2.Distance (pos1, pos2);

				return new Vector2 (width, height);
			}
		}

		public override Rect ScreenRect {
			get {
				// Centers the rect on ScreenPosition: position (400, 300) and size (200, 100) give
				// x 300 and y 250.
				float x = ScreenPosition.x - ScreenSize.x / 2f;
				float y = ScreenPosition.y - ScreenSize.y / 2f;

				return new Rect (x, y, ScreenSize.x, ScreenSize.y);
			}
		}
	}
}
