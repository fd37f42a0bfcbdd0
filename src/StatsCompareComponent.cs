/*
 * Shows one stat as its current and projected values. An up or down arrow and a label color are
 * chosen by the sign of the difference, and the icon is tinted when awaken is true.
 */
using UnityEngine;

public class StatsCompareComponent : MonoBehaviour
{
	[SerializeField]
	private UILabel origlabel;
	[SerializeField]
	private UILabel updatedLabel;
	[SerializeField] 
	private UISprite icon;
	[SerializeField] 
	private GameObject upArrow;
	[SerializeField]
	private GameObject downArrow;

	public void Init(int newStats, int origStats, bool awaken)
	{
		origlabel.text = origStats.ToString();
		updatedLabel.text = newStats.ToString();

		// For example, 530 against 500 gives 30, so the up arrow shows with the buff color. Equal
		// values hide both arrows and use the normal color.
		var diff = newStats - origStats;
		upArrow.SetActive(diff > 0);
		downArrow.SetActive(diff < 0);

		if (diff > 0)
		{
			updatedLabel.color = Const.StatsBuffColor;
		}
		else if (diff < 0)
		{
			updatedLabel.color = Const.StatsDebuffColor;
		}
		else
		{
			updatedLabel.color = Const.StatsNormalColor;
		}

		icon.color = awaken ? Const.AwakenIconColor : Color.white;
	}
}
