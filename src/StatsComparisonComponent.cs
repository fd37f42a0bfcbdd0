/*
 * Compares the number shown in a stat label with another value and marks the result with an arrow
 * and a colour.
 */
using UnityEngine;
using UnityEngine.UI;

using BridaFen.MVP;

public class StatsComparisonComponent : MonoBehaviour {
	[SerializeField]
	private Text statLabel;
	[SerializeField]
	private GameObject upArrow;
	[SerializeField]
	private GameObject downArrow;

	public void Compare(int compareStat)
	{
		// The label must already hold integer text; for example, 120 against 100 shows the up
		// arrow and the buff colour, and equal values hide both arrows.
		int stats = int.Parse(statLabel.text);
		upArrow.SetActive(stats > compareStat);
		downArrow.SetActive(stats < compareStat);
		if (stats > compareStat)
		{
			statLabel.color = Const.StatsBuffColor;
		}
		else if (stats < compareStat)
		{
			statLabel.color = Const.StatsDebuffColor;
		}
		else
		{
			statLabel.color = Const.StatsNormalColor;
		}
	}
}
