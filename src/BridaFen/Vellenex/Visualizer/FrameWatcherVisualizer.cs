/*
 * Draws a blue 5-pixel outline around the watcher's ScreenRect, but only while the watcher reports
 * itself interactable.
 */
using UnityEngine;
using BridaFen.Vellenex.Watcher;

namespace BridaFen.Vellenex.Visualizer
{
	public class FrameWatcherVisualizer: BaseWatcherVisualizer<MonoBehaviourWatcher> {
		protected override void Visualize () {
			if (!watcher.IsInteractable) {
				return;
			}

			DrawFrame ();
		}

		protected void DrawFrame () {
			Rect rect = watcher.ScreenRect;
			int x1 = Mathf.RoundToInt (rect.x);
			int x2 = Mathf.RoundToInt (rect.x + rect.width);

			int y1 = Mathf.RoundToInt (rect.y);
			int y2 = Mathf.RoundToInt (rect.y + rect.height);

			// Rounding can collapse a thin rect to zero width or height, so the far edge is pushed
			// out one pixel to keep a visible frame. For example, x 10.2 and width 0.1 both round
			// to 10, so x2 becomes 11.
			if (x1 == x2) x2 = x1 + 1;
			if (y1 == y2) y2 = y1 + 1;

			Vector2 pt1 = new Vector2 (x1, y1);
			Vector2 pt2 = new Vector2 (x2, y1);
			Vector2 pt3 = new Vector2 (x2, y2);
			Vector2 pt4 = new Vector2 (x1, y2);
			Color c = Color.blue;
			int thickness = 5;

			Drawing.DrawLine (pt1, pt2, c, thickness);
			Drawing.DrawLine (pt2, pt3, c, thickness);
			Drawing.DrawLine (pt4, pt3, c, thickness);
			Drawing.DrawLine (pt1, pt4, c, thickness);
		}
	}
}
