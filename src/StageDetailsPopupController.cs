/*
 * Builds the stage details popup when its model arrives: one bonus cell for each star the stage
 * can award, each set up with that star's reward, claimed state and clear description and added
 * under the layout, then the race match panel gets the stage, its info and race boosts.
 */
using UnityEngine;
using BridaFen.MVP;
using UnityEngine.UI;

public class StageDetailsPopupController : PopupController<StageDetailsPopupModel>
{
    [SerializeField]
    private RaceMatchViewController _raceMatchPanel;

    [SerializeField]
    private GameObject _bonusCell;

    [SerializeField]
    private Text _title;

    [SerializeField]
    private Transform _layout;
    
    protected override void OnModelChanged()
    {
        StageDetailsPopupModel model = sceneModel;

        int maxStars = model.StageInfo.GetMaxPossibleStars();
        // One bonus row per possible star, numbered from 1.
        for (int i = 0; i < maxStars; ++i)
        {
            int numStars = i + 1;
            GameObject instance = (GameObject)Instantiate(_bonusCell);
            StageDetailBonusComponent bonusComponent = instance.GetComponent<StageDetailBonusComponent>();

            bonusComponent.Init(numStars, maxStars,
                model.GetRewardForStar(numStars), model.IsStarRewardClaimed(numStars),
                model.GetStarClearDescription(numStars));

            bonusComponent.transform.SetParent(_layout);
            // SetParent keeps world scale by default, so the cell's local scale is set back to one
            // under the layout.
            bonusComponent.transform.localScale = Vector3.one;
        }

        _raceMatchPanel.SetDetails(model.Stage, model.StageInfo, model.RaceBoosts);
    }
}
