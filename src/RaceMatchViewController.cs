/*
 * Shows or hides a panel describing a stage's race-match bonus. When the stage lists at least one
 * race and the boost is nonzero, it fills in the race name, a signed percentage and the race icon;
 * otherwise it hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RaceMatchViewController : MonoBehaviour
{
	[SerializeField] private GameObject panel;
	[SerializeField] private Text raceName;
	[SerializeField] private Text raceStatBoost;
	[SerializeField] private Image raceIcon;

	public void SetDetails(ThriftMasterData.Stage stage, ThriftMasterData.StageInfo stageInfo, List<RaceMatchBonus> raceboostList)
	{
		if (stage != null && 
			stage.RaceMatchIds != null && 
			stage.RaceMatchIds.Count > 0 && 
			stageInfo.RaceMatchBoost != 0)
		{
			var buff = GetBuffString(stageInfo.RaceMatchBoost);
			// Only the first listed race is shown, even when the stage lists several.
			var race = Const.GetRaceString(stage.RaceMatchIds[0]);

			raceName.text = race;
			raceStatBoost.text = buff;
			CharacterStatsBase.SetRaceIcon(raceIcon, (Const.Race)stage.RaceMatchIds[0], raceboostList);

			panel.SetActive(true);
		}
		else
		{
			panel.SetActive(false);
		}
	}

	private string GetBuffString(double buffVal)
	{
		// The sign is chosen first and the magnitude is taken with Abs, so negative values never
		// show a double sign. For example, 0.25 gives "+25%" and -0.5 gives "-50%".
		var sign = (buffVal < 0) ? "-" : "+";

		var buffPercentage = System.Math.Abs(buffVal) * 100.0f;
		return sign + buffPercentage + "%";
	}
}
