/*
 * Shows the already-registered state. RefreshUI sets the description and counts down to the
 * registration end, then calls afterRegistration. The ready button forwards to the stored
 * onMatchReady callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentRegisteredController : MonoBehaviour
{
    [SerializeField]
    private BBTicker _timeLeft;

    [SerializeField]
    private Text _description;

    private System.Action _onMatchReady;

    public void RefreshUI(TournamentEventModel model, System.Action onMatchReady, System.Action afterRegistration)
    {
        _onMatchReady = onMatchReady;
        _description.text = model.Event.Description;
        _timeLeft.localizedTextKey = "ui_tournament_already_reg";
        _timeLeft.StartTicker(TournamentWrapper.TournamentManager.SnovaCurrentTournament.registrationEndTime, afterRegistration);
    }

    public void OnMatchReadyClicked()
    {
        _onMatchReady();
    }
}
