/*
 * Shows another guild's detail and member count, and offers an attack that searches that guild
 * with the player's UGS squad. Show requests the detail for the model's VisitId. Load then fills
 * the member count, checks the squad, prices the search and reveals the attack button only while a
 * UGS event is live. Input on this object is disabled during the search and restored on failure or
 * insufficient gold.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using BridaFen.MVP;
using BridaFen.Common;

public class GuildVisitController : GuildBaseDetailController {

    [SerializeField]
    private Text _memberCount;

    [SerializeField]
    private BBButton _attackButton;

    [SerializeField] private Text _searchCostText;

    private bool _isUgsDeckReady = false;
    private int _searchCost = 0;

    public override void Show() {
        _model.Detail(_model.VisitId, Load, HandleError);
        // The button stays hidden until Load decides whether an event is live.
        _attackButton.gameObject.SetActive(false);
    }

    public void OnAttackButton() {
        // A press does nothing if the squad lacks enough characters or no event is current.
        if (_isUgsDeckReady) {
            var eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
            var currentEvent = eventStatus.GetCurrentUgsEvent();

            if (currentEvent != null) {
                long stageId = currentEvent.GetDefaultStageId();

                // Raycasts are blocked so the search cannot be sent twice. Success pushes a new
                // scene without unblocking them.
                BBUtils.SetRaycastEnabled(this.gameObject, false);
                UgsManager.SearchByGuild(_searchCost, currentEvent.Id, _model.VisitId, stageId, 1, 0, OnInsufficientGold, OnUgsSearchSuccess, OnUgsSearchFailed);
            }
        }
    }

    private void Start() {
        // Clears the count text until the detail arrives.
        _memberCount.text = string.Empty;
    }

    protected override void Load(GuildDetail detail) {
        base.Load(detail);

        if (_detail != null && _detail.Members != null) {
            // With 12 members this shows "12/" followed by the maximum guild size.
            _memberCount.text = string.Format("{0}/{1}", _detail.Members.Count, Const.MaxGuildMembers);
        }

        // The attack searches this guild with the player's UGS squad, at the search cost of the
        // player's highest league, while a UGS event is live.
        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        _isUgsDeckReady = gamer.UgsDecks.HasMinimumAmountOfCharacters;
        _searchCost = ThriftMasterData.UgsSearchCost.GetCostForLeague(gamer.Pvp.HighestLeague);
        _searchCostText.text = _searchCost.ToString();
        _attackButton.gameObject.SetActive(SuperNovaModelManager.Instance.Get<EventStatus>().GetCurrentUgsEvent() != null);
    }

    private void OnInsufficientGold() {
        BBUtils.SetRaycastEnabled(this.gameObject, true);
    }

    private void OnUgsSearchSuccess(UgsSearchResponse response) {
        var model = new UgsStageDetailModel(response, Const.UgsSearchType.GuildSearch, _model.UgsSessionId);
        MVPStack.Instance.Push(new Scene(SceneName.UgsStageDetailScene, model));
    }

    private void OnUgsSearchFailed(int errCode, string message) {
        BBUtils.SetRaycastEnabled(this.gameObject, true);
    }
}
