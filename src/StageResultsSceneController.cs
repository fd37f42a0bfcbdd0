using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

/// <summary>
/// Shows what a stage earned; Next ends the stage on the server and goes on, after a defeat by
/// way of the popup that suggests strengthening the squad.
/// </summary>
public class StageResultsSceneController : SceneController<StageResultsModel>
{
    public GameObject clearedTitle;
    public GameObject defeatedTitle;
    public Text xpLabel;

    protected override void SceneController_OnModelChanged()
    {
        clearedTitle.SetActive(model.Result.StageCleared);
        defeatedTitle.SetActive(!model.Result.StageCleared);
        xpLabel.text = model.Result.Xp.ToString();
    }

    public void OnNextButton()
    {
        CompleteStage();
    }

    public void CompleteStage()
    {
        StageCompleteRedirect.CompleteStage(model.DefeatType != Const.DefeatType.None);
    }

    public override void OnBackButton()
    {
        CompleteStage();
    }
}
