/*
 * Fills one PvP info panel with a win-streak line, the streak multiplier, a caller-built points
 * string and, when rank progress is given, a slider range.
 */
using UnityEngine;
using UnityEngine.UI;

public class PvpExtraInfoController : MonoBehaviour
{
	[SerializeField]
	private Text winSteakLabel;

	[SerializeField]
	private Text multiplierLabel;

	[SerializeField]
	private Text pointRequiredLabel;

	[SerializeField]
	private SliderWrapper sliderWrapper;
	
	public void Init(int winStreak, double winStreakMultiplier, string pointsStr, PvpMatchSceneModel.RankProgress barProgress)
	{
		winSteakLabel.text = winStreak + " " + BBLocalization.Get("ui_pvp_win_streak", null);
		multiplierLabel.text = "x " + winStreakMultiplier;
		pointRequiredLabel.text = pointsStr;
		// A null progress leaves the slider holding whatever values it had before.
		if(barProgress != null){
			sliderWrapper.SetValues(barProgress.Min, barProgress.Max, barProgress.Current);
		}
	}
}
