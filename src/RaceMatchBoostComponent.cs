/*
 * Shows itself only when boosts is non-null, then instantiates one RaceMatchBoostCell prefab per
 * bonus under the layout. Cells from earlier calls are not removed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RaceMatchBoostComponent : MonoBehaviour
{
    public HorizontalLayoutGroup raceMatchLayout;
    public GameObject raceMatchPrefab;

    public void BuildRaceBoosts(ThriftMasterData.EventPvpBoost boosts)
    {
        gameObject.SetActive(boosts != null);

        if (boosts != null)
        {
            List<RaceMatchBonus> matchBonuses = boosts.GetBonuses();
            foreach (var bonus in matchBonuses)
            {
                GameObject instObj = Instantiate(raceMatchPrefab);
                // Parenting keeps the world transform, so the scale is reset to one on the next
                // line.
                instObj.transform.SetParent(raceMatchLayout.transform);
                instObj.transform.localScale = Vector3.one;

                RaceMatchBoostCell match = instObj.GetComponent<RaceMatchBoostCell>();
                match.Init(bonus);
            }
        }
    }
}
