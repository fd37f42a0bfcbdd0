/*
 * Fills one cell with a race icon, an optional race name and a bonus percentage; a null bonus
 * leaves the cell untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RaceMatchBoostCell : MonoBehaviour 
{
    [SerializeField] private Image raceIcon;
    [SerializeField] private Text raceName;
    [SerializeField] private Text boosts;

    public void Init(RaceMatchBonus matchBonus)
    {
        if (matchBonus != null)
        {
            // Wraps the single bonus in a list because SetRaceIcon takes a list of bonuses.
            List<RaceMatchBonus> matchBonuses = new List<RaceMatchBonus>();
            matchBonuses.Add(matchBonus);

            CharacterStatsBase.SetRaceIcon(raceIcon, (Const.Race)matchBonus.Race, matchBonuses);

            if (raceName != null)
            {
                raceName.text = Const.GetRaceString(matchBonus.Race);
            }
            // Bonus is a fraction: 0.25 becomes "+25%".
            boosts.text = string.Format("+{0}%", matchBonus.Bonus * 100);
        }
    }
}
