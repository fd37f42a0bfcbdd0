using UnityEngine;

namespace BridaFen.Vellenex {

	/// <summary>
	/// Lines for the OnGUI overlays: a white texture stretched along the line and tinted.
	/// Call from OnGUI only.
	/// </summary>
	public static class Drawing {

		public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width) {

			Vector2 delta = pointB - pointA;
			float length = delta.magnitude;
			if (length <= 0) {
				return;
			}

			float angle = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
			Color savedColor = GUI.color;

			GUI.color = color;
			GUIUtility.RotateAroundPivot(angle, pointA);
			GUI.DrawTexture(new Rect(pointA.x, pointA.y - width / 2, length, width), Texture2D.whiteTexture);
			GUIUtility.RotateAroundPivot(-angle, pointA);
			GUI.color = savedColor;
		}
	}

}
