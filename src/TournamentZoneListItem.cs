/*
 * Shows one zone row in zone selection. Init shows the master-data zone's name and description and
 * the server zone's registration fee, then joins the toggle group. OnZoneSelected passes the zone
 * to the callback. OnZoneRewardsSelected opens the reward list for this zone at the default round
 * 1.
 */
using System;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class TournamentZoneListItem : MonoBehaviour
{
    [SerializeField]
    private Text _name;

    [SerializeField]
    private Text _description;

    [SerializeField]
    private GameObject _ascObject;

    [SerializeField]
    private Text _ascCost;

    [SerializeField]
    private Toggle _toggle;

    private ThriftMasterData.TournamentZone _zone;

    private Action<ThriftMasterData.TournamentZone> _onZoneSelected;

    public void Init(ToggleGroup group, ThriftMasterData.TournamentZone zone, BridaFen.TournamentModule.Model.TournamentZone sellevanZone, Action<ThriftMasterData.TournamentZone> onZoneSelected)
    {
        _zone = zone;
        _onZoneSelected = onZoneSelected;
        _name.text = zone.Name;
        _description.text = zone.Description;
        // The fee badge shows only when the fee item type is "ASC" and the fee is above 0. The
        // cost text is set either way.
        _ascObject.SetActive(sellevanZone.registrationFeeItemType == "ASC" && sellevanZone.registrationFee > 0);
        _ascCost.text = sellevanZone.registrationFee.ToString();
        base.transform.SetParent(group.transform);
        base.transform.localScale = Vector3.one;
        _toggle.group = group;
    }

    public void OnZoneSelected()
    {
        _onZoneSelected(_zone);
    }

    public void OnZoneRewardsSelected()
    {
        TournamentRewardListModel model = new TournamentRewardListModel(_zone.Id);
        MVPStack.Instance.Push(new Scene(SceneName.TournamentRewardListScene, model));
    }
}
