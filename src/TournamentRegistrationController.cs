/*
 * Runs the registration panel with two countdowns on one BBTicker. Before registration starts, the
 * button is disabled. The button is then enabled while the ticker counts to the registration end.
 * After that it is disabled again and a closed message replaces the countdown.
 */
using TournamentWrapper;
using UnityEngine;
using UnityEngine.UI;

public class TournamentRegistrationController : MonoBehaviour
{
    [SerializeField]
    private BBTicker _timeLeft;

    [SerializeField]
    private Text _description;

    [SerializeField]
    private Button _registrationButton;

    public void RefreshUI(TournamentEventModel model)
    {
        _description.text = model.Event.Description;
        StartRegistrationTicker();
    }

    private void StartRegistrationTicker()
    {
        _registrationButton.interactable = false;
        _timeLeft.localizedTextKey = "ui_tournament_reg_time_to_start";
        _timeLeft.StartTicker(TournamentManager.SnovaCurrentTournament.registrationStartTime, OnRegistrationReady);
    }

    private void OnRegistrationReady()
    {
        _registrationButton.interactable = true;
        _timeLeft.localizedTextKey = "ui_tournament_reg_timeleft";
        _timeLeft.StartTicker(TournamentManager.SnovaCurrentTournament.registrationEndTime, OnRegistrationClosed);
    }

    private void OnRegistrationClosed()
    {
        _registrationButton.interactable = false;
        // Writes straight to the Text on the ticker's GameObject, overwriting the countdown text.
        _timeLeft.GetComponent<Text>().text = BBLocalization.Get("ui_tournament_reg_closed");
    }
}
