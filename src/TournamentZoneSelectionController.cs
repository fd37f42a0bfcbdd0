/*
 * Handles zone selection during registration. RefreshUI clears old rows and the selection, starts
 * a countdown to the registration end and adds a row for each master-data zone that also has a
 * server zone. Choosing a row stores it and enables the register button unless registration has
 * closed; confirming registers for that zone's server id. After the countdown ends, _expired stays
 * true, so later choices cannot enable the button again.
 */
using System;
using System.Collections.Generic;
using TournamentWrapper;
using UnityEngine;
using UnityEngine.UI;

public class TournamentZoneSelectionController : MonoBehaviour
{
    [SerializeField]
    private BBTicker _timeLeft;

    [SerializeField]
    private GameObject _zonePrefab;

    [SerializeField]
    private ToggleGroup _zoneParentGroup;

    [SerializeField]
    private Button _registerButton;

    private ThriftMasterData.TournamentZone _currentlySelectedZone;

    private TournamentEventModel _model;

    private Action _onRegister;

    private Action _onError;

    private bool _expired;

    public void RefreshUI(TournamentEventModel model, Action onRegister, Action onError)
    {
        _model = model;
        _onError = onError;
        // Old rows, the selection and the expiry flag are cleared before the ticker and list are
        // rebuilt, so calling RefreshUI again starts from a clean state.
        BBUtils.DestroyAllChildren(_zoneParentGroup.gameObject);
        _registerButton.interactable = false;
        _currentlySelectedZone = null;
        _expired = false;
        _onRegister = onRegister;
        StartRegistrationTicker();
        InitList();
    }

    private void InitList()
    {
        List<ThriftMasterData.TournamentZone> zonesForTournament = ThriftMasterData.TournamentZone.GetZonesForTournament(_model.TournamentData.Id);
        foreach (ThriftMasterData.TournamentZone item in zonesForTournament)
        {
            // A zone with no matching server zone is skipped and gets no row.
            BridaFen.TournamentModule.Model.TournamentZone tournamentZone = TournamentManager.snovaZoneForZoneId(item.SnovaZoneId);
            if (tournamentZone != null)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(_zonePrefab);
                gameObject.GetComponent<TournamentZoneListItem>().Init(_zoneParentGroup, item, tournamentZone, OnZoneSelected);
            }
        }
    }

    private void OnZoneSelected(ThriftMasterData.TournamentZone zone)
    {
        _currentlySelectedZone = zone;
        _registerButton.interactable = !_expired;
    }

    public void OnZoneConfirmed()
    {
        TournamentManager.RegisterForTournament(_model.SnovaTournamentId, _currentlySelectedZone.SnovaZoneId, _onRegister, _onError);
    }

    private void StartRegistrationTicker()
    {
        _timeLeft.localizedTextKey = "ui_tournament_reg_timeleft";
        _timeLeft.StartTicker(TournamentManager.SnovaCurrentTournament.registrationEndTime, OnRegistartinClosed);
    }

    private void OnRegistartinClosed()
    {
        _expired = true;
        _registerButton.interactable = false;
        _timeLeft.GetComponent<Text>().text = BBLocalization.Get("ui_tournament_reg_closed");
    }
}
