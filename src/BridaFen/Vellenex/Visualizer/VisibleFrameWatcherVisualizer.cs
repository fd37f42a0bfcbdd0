/*
 * Draws a green 3-pixel outline just inside the watcher's VisibleRect. It is skipped when the
 * watcher is not interactable or the rect is all zero.
 */
using UnityEngine;
using BridaFen.Vellenex.Watcher;

namespace BridaFen.Vellenex.Visualizer
{
	public class VisibleFrameWatcherVisualizer: BaseWatcherVisualizer<MonoBehaviourWatcher> {
		protected override void Visualize () {
			if (!watcher.IsInteractable) {
				return;
			}

			DrawVisibleFrame ();
		}

		protected void DrawVisibleFrame () {
			Rect rect = watcher.VisibleRect;

			if (rect == rectZero)
				return;

			// The inset is taken off both edges, so a rect 100 pixels wide at x 20 is drawn from
			// 23 to 117.
			int padding = 3;
			int x1 = Mathf.RoundToInt (rect.x) + padding;
			int x2 = Mathf.RoundToInt (rect.x + rect.width) - padding;

			int y1 = Mathf.RoundToInt (rect.y) + padding;
			int y2 = Mathf.RoundToInt (rect.y + rect.height) - padding;

			if (x1 == x2) x2 = x1 + 1;
			if (y1 == y2) y2 = y1 + 1;

			Vector2 pt1 = new Vector2 (x1, y1);
			Vector2 pt2 = new Vector2 (x2, y1);
			Vector2 pt3 = new Vector2 (x2, y2);
			Vector2 pt4 = new Vector2 (x1, y2);
			Color c = Color.green;
			int thickness = 3;

			Drawing.DrawLine (pt1, pt2, c, thickness);
			Drawing.DrawLine (pt2, pt3, c, thickness);
			Drawing.DrawLine (pt4, pt3, c, thickness);
			Drawing.DrawLine (pt1, pt4, c, thickness);
		}
	}
}
