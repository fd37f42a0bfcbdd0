/*
 * Writes the watcher's ID, name tag and component name as three lines of shadowed text inside its
 * VisibleRect. It skips watchers that are not interactable and rects that are empty.
 */
using UnityEngine;
using BridaFen.Vellenex.Watcher;

namespace BridaFen.Vellenex.Visualizer
{
	public class LabelWatcherVisualizer: BaseWatcherVisualizer<MonoBehaviourWatcher> {
		protected override void Visualize () {
			if (!watcher.IsInteractable) {
				return;
			}

			DrawLabel ();
		}

		protected void DrawLabel () {
			Rect rect = watcher.VisibleRect;

			if (rect == rectZero)
				return;

			int padding = 5;
			int x1 = Mathf.RoundToInt (rect.x) + padding;
			int y1 = Mathf.RoundToInt (rect.y) + padding;
			// Padding moves x and y in and takes the same amount off width and height, so the
			// right and bottom edges stay where they were.
			int width = Mathf.RoundToInt (rect.width) - padding;
			int height = Mathf.RoundToInt (rect.height) - padding;

			if (x1 < 0) x1 = 0;
			if (width < 0) width = 1;

			if (y1 < 0) y1 = 0;
			if (height < 0) height = 1;

			// The font scales with screen width from 15 at 640 pixels, so a screen 1280 wide gives
			// 30.
			int fontSize = Mathf.RoundToInt (15f * (Screen.width * 1f / 640f));

			string label = string.Format ("<size={0}>{1}\n{2}\n{3}</size>", fontSize, 
				watcher.ID, watcher.NameTag, watcher.ComponentName
			);
			Color prevColor = GUI.color;

			//drawing shadow
			GUI.color = Color.black;
			GUI.Label (new Rect (x1 + 1, y1 + 1, width + 1, height + 1), label);

			GUI.color = Color.white;
			GUI.Label (new Rect (x1, y1, width, height), label);

			GUI.color = prevColor;
		}
	}
}
