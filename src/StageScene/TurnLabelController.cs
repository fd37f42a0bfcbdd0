/*
 * Shows the turns left as a zero-padded two-character label and colours it by how close the count
 * is to the limit.
 */
using UnityEngine;

namespace StageScene
{
	public class TurnLabelController : MonoBehaviour
	{
		public Color normalColor;
		public Color mediumColor;
		public Color lowColor;

		public void SetTurn(int turnLeft, int maxTurn)
		{
			UILabel label = GetComponent<UILabel>();
			label.text = BBUtils.FormatZeroString(turnLeft.ToString(), 2).ToString();
			label.color = normalColor;
			// Halves and quarters use integer division, and the second check can override the
			// first. With maxTurn 10, 4 turns left is below 5, so medium. 1 is also below 2, so
			// low.
			if (turnLeft < maxTurn / 2) {
				label.color = mediumColor;
			} if (turnLeft < maxTurn / 4) {
				label.color = lowColor;
			}
		}
	}
}
