/*
 * Drives the tournament match panel. InitUI stores the model and callbacks, then PollMatchInfo
 * redraws the title, the showcased reward and the match state from TournamentManager's static
 * data. While a next match exists but has no opponent, PollMatchInfo schedules UpdateMatchData,
 * and the fetch callbacks call PollMatchInfo again, so polling repeats until an opponent is known
 * or no match remains. A shown match chains two BBTicker countdowns: the first waits for the
 * scheduled start, the second stays ready for the match window, and then the panel falls back to
 * NoNextMatch.
 */
using System;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.TournamentModule.Model;
using TournamentWrapper;
using UnityEngine;
using UnityEngine.UI;

public class TournamentInfoController : MonoBehaviour
{
    [SerializeField]
    private Text _opponentName;

    [SerializeField]
    private Text _opponentGuild;

    [SerializeField]
    private TextureProxy _opponentGuildIcon;

    [SerializeField]
    private GameObject _nextMatchWait;

    [SerializeField]
    private BBTicker _nextMatchWaitTime;

    [SerializeField]
    private GameObject _nextMatchReady;

    [SerializeField]
    private BBTicker _nextMatchReadyForTime;

    [SerializeField]
    private GameObject _youLost;

    [SerializeField]
    private GameObject _youWon;

    [SerializeField]
    private GameObject _beingDetermined;

    [SerializeField]
    private GameObject _nextMatch;

    [SerializeField]
    private Text _winText;

    [SerializeField]
    private ItemThumbnail _rewardThumbnail;

    [SerializeField]
    private Text _rewardName;

    [SerializeField]
    private Text _rewardQty;

    [SerializeField]
    private Text _title;

    [SerializeField]
    private Text _readyButtonText;

    [SerializeField]
    private EquipmentBgComponent _equipmentBgComponent;

    private TournamentEventModel _model;

    private Action _onError;

    private Action _onMatchReady;

    /// <summary>
    /// Set after the first notification, so later polls on this instance do not create another one.
    /// </summary>
    private bool _notificationCreated;

    public void InitUI(TournamentEventModel model, Action onMatchReady, Action onError)
    {
        _onError = onError;
        _onMatchReady = onMatchReady;
        _model = model;
        PollMatchInfo();
    }

    /// <summary>
    /// SetDefaultUI must run before UpdateUI: it hides every state panel and the guild icon, and
    /// UpdateUI then turns on only those that apply. Without it, a repeated poll would leave stale
    /// panels visible.
    /// </summary>
    private void PollMatchInfo()
    {
        RefreshTitle();
        RefreshRewards();
        SetDefaultUI();
        UpdateUI();
        CreateNotification();
        if (TournamentManager.HasNextMatch && !TournamentManager.HasOpponent)
        {
            // The delay in seconds comes from the key-value master data, with 25 passed as the
            // default. Invoke looks up the method by its string name, so renaming UpdateMatchData
            // silently stops polling.
            Invoke("UpdateMatchData", (float)ThriftMasterData.KeyValue.GetIntValue("tournmament_next_opponent_poll", 25));
        }
    }

    /// <summary>
    /// Both fetch callbacks rerun PollMatchInfo, so the panel is redrawn whichever one fires.
    /// Errors go to the onError callback stored by InitUI.
    /// </summary>
    private void UpdateMatchData()
    {
        Action after = delegate
        {
            PollMatchInfo();
        };
        Action after2 = delegate
        {
            PollMatchInfo();
        };
        TournamentManager.FetchMatchData(_model.SnovaTournamentId, after, after2, _onError, true);
    }

    private void SetDefaultUI()
    {
        _youLost.SetActive(false);
        _youWon.SetActive(false);
        _nextMatch.SetActive(false);
        _nextMatchWait.SetActive(false);
        _nextMatchReady.SetActive(false);
        _opponentGuildIcon.gameObject.SetActive(false);
        _beingDetermined.SetActive(false);
    }

    private void UpdateUI()
    {
        // The ready button text is reset on every poll because NoNextMatch may replace it with the
        // finished text.
        _readyButtonText.text = BBLocalization.Get("ui_tournament_ready_button_text");
        if (TournamentManager.HasNextMatch)
        {
            _nextMatch.SetActive(true);
            SetOpponentDetails(TournamentManager.SnovaNextMatch);
            BeginWaitTicker();
        }
        else
        {
            NoNextMatch();
        }
    }

    private void CreateNotification()
    {
        if (TournamentManager.HasOpponent && !_notificationCreated)
        {
            BBNotificationFactory.CreateTournamentNotification(TournamentManager.SnovaNextMatch, _model.Event, "SELLEVAN");
            _notificationCreated = true;
        }
    }

    /// <summary>
    /// Also reached from OnMatchExpire. A non-null SnovaNextMatch means a match record is still
    /// held, so only the "being determined" panel is shown and the rank is not read. Otherwise the
    /// user is finished: rank 1 shows the win text, ranks 2 to 4 show the formatted rank on the
    /// same panel, and any other rank, including 0, shows the lost panel.
    /// </summary>
    private void NoNextMatch()
    {
        _nextMatch.SetActive(false);
        if (TournamentManager.SnovaNextMatch != null)
        {
            _beingDetermined.SetActive(true);
            return;
        }
        _readyButtonText.text = BBLocalization.Get("ui_tournament_ready_finished_button_text");
        int currentRank = TournamentManager.CurrentRank;
        switch (currentRank)
        {
            case 1:
                _youWon.SetActive(true);
                _winText.text = BBLocalization.Get("tournament_win_text", "You Won!");
                return;
            case 2:
            case 3:
            case 4:
                _youWon.SetActive(true);
                // For rank 3 with the fallback text, this gives "Rank: 3".
                _winText.text = string.Format(BBLocalization.Get("tournament_mid_text", "Rank: {0}"), currentRank);
                return;
            default:
                _youLost.SetActive(true);
                return;
        }
    }

    /// <summary>
    /// The reward labels are left unchanged when the model has no showcased item.
    /// </summary>
    private void RefreshRewards()
    {
        GamerReward.RewardItem rewardItem = _model.ShowCasedRewardItem();
        if (rewardItem != null)
        {
            ThriftMasterData.MasterData data = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
            Const.ProductType productType = (Const.ProductType)rewardItem.Type;
            _rewardName.text = data.GetProductName(productType, rewardItem.Id);
            _rewardQty.text = $"x{rewardItem.Quantity}";
            _equipmentBgComponent.SetRarityBg(productType, rewardItem.Id);
            _rewardThumbnail.LoadThumbnail(productType, rewardItem.Id, Const.CharacterAssetType.Face);
        }
    }

    /// <summary>
    /// The title needs both the user's server zone and the master-data zone found by its id. If
    /// either is missing, the old title stays.
    /// </summary>
    private void RefreshTitle()
    {
        BridaFen.TournamentModule.Model.TournamentZone snovaZoneForUser = TournamentManager.SnovaZoneForUser;
        if (snovaZoneForUser != null)
        {
            ThriftMasterData.TournamentZone thriftZone = ThriftMasterData.TournamentZone.DataZoneIdForSnovaZoneId(snovaZoneForUser.id);
            if (thriftZone != null)
            {
                _title.text = string.Format(BBLocalization.Get("ui_tournament_match_title"), thriftZone.Name, TournamentManager.NextOrLastRoundForUser);
            }
        }
    }

    private void BeginWaitTicker()
    {
        _nextMatchWait.SetActive(true);
        _nextMatchWaitTime.StartTicker(TournamentManager.SnovaNextMatch.scheduledStartTime, OnMatchReady);
    }

    /// <summary>
    /// The ready window starts at the scheduled start time and lasts GetTournamentMatchWindow
    /// seconds. For example, a window of 300 keeps the ready panel for five minutes after the
    /// start, and then OnMatchExpire runs.
    /// </summary>
    private void OnMatchReady()
    {
        DateTime endTime = TournamentManager.SnovaNextMatch.scheduledStartTime.AddSeconds(BBUtils.GetTournamentMatchWindow());
        _nextMatchWait.SetActive(false);
        _nextMatchReady.SetActive(true);
        _nextMatchReadyForTime.StartTicker(endTime, OnMatchExpire);
    }

    private void OnMatchExpire()
    {
        _nextMatchReady.SetActive(false);
        NoNextMatch();
    }

    /// <summary>
    /// An opponent counts as assigned only when opponentId has a value above zero. The guild icon,
    /// hidden by SetDefaultUI, comes back only for an icon id above zero. With no opponent, only
    /// the name shows a placeholder.
    /// </summary>
    private void SetOpponentDetails(BridaFen.TournamentModule.Model.TournamentUpcomingMatch match)
    {
        TournamentUserData tournamentUserData;
        if (match.opponentId.HasValue && match.opponentId.Value > 0)
        {
            tournamentUserData = TournamentUserData.Deserialize(match.opponentData);
            _opponentName.text = match.opponentName;
            _opponentGuild.text = tournamentUserData.userGuildName;
            if (tournamentUserData.userGuildIconId > 0)
            {
                _opponentGuildIcon.gameObject.SetActive(true);
                _opponentGuildIcon.ChangeAsset(AssetPath.GetGuildIconAssetPath(tournamentUserData.userGuildIconId));
            }
        }
        else
        {
            _opponentName.text = BBLocalization.Get("ui_tournament_next_opp_being_decided");
        }
    }

    public void OnBracketClicked()
    {
        // OnLastBracketFetched runs when a bracket is returned and OnEmptyBrackets when there is
        // none.
        TournamentManager.FetchLastBracket(_model.SnovaTournamentId, OnLastBracketFetched, OnEmptyBrackets, true);
    }

    /// <summary>
    /// The bracket scene opens only if the bracket, the user's zone and its master-data zone all
    /// resolve; otherwise the click does nothing visible.
    /// </summary>
    private void OnLastBracketFetched()
    {
        if (TournamentManager.SnovaLastBracket != null && TournamentManager.SnovaZoneForUser != null)
        {
            ThriftMasterData.TournamentZone thriftZone = ThriftMasterData.TournamentZone.DataZoneIdForSnovaZoneId(TournamentManager.SnovaZoneForUser.id);
            if (thriftZone != null)
            {
                string roundTitle = string.Format(BBLocalization.Get("ui_tournament_match_title"), thriftZone.Name, TournamentManager.LastBracketRound);
                TournamentBracketSceneModel tournamentBracketSceneModel = new TournamentBracketSceneModel(TournamentManager.SnovaLastBracket, roundTitle);
                MVPStack.Instance.Push(new Scene(SceneName.TournamentBracketScene, tournamentBracketSceneModel));
            }
        }
    }

    private void OnEmptyBrackets()
    {
        StandardPopupDataModel model = StandardPopupDataModel.Ok(BBLocalization.Get("ui_tournament_bracket_empty_popup_title"), BBLocalization.Get("ui_tournament_bracket_empty_popup_desc"));
        MVPStack.Instance.Push(new Popup(model, model.scene, isSibling: true));
    }

    public void OnMatchReadyClicked()
    {
        _onMatchReady();
    }

    /// <summary>
    /// The tab is preselected by NextOrLastRoundForUser, which the list model matches against each
    /// round's SnovaRoundIndex.
    /// </summary>
    public void OnRewardsClicked()
    {
        BridaFen.TournamentModule.Model.TournamentZone snovaZoneForUser = TournamentManager.SnovaZoneForUser;
        if (snovaZoneForUser != null)
        {
            ThriftMasterData.TournamentZone thriftZone = ThriftMasterData.TournamentZone.DataZoneIdForSnovaZoneId(snovaZoneForUser.id);
            if (thriftZone != null)
            {
                TournamentRewardListModel tournamentRewardListModel = new TournamentRewardListModel(thriftZone.Id, TournamentManager.NextOrLastRoundForUser);
                MVPStack.Instance.Push(new Scene(SceneName.TournamentRewardListScene, tournamentRewardListModel));
            }
        }
    }
}
