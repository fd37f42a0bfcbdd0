/*
 * Shows another gamer's main-type squads and PvP squad, opens a character detail scene when a
 * commander is picked, and lets the viewer toggle a saved stats display. When both guild records
 * exist, have different member ids and share a guild id, it also offers a rank dropdown and a kick
 * button, based on VisitingGamerGuild's privileges over GamerGuild's rank. Rank changes and kicks
 * go through the model. On success GamerGuild is updated and the guild controls are rebuilt, and
 * on failure an error popup is shown.
 */
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class VisitSceneController : SceneController<VisitSceneModel>
{
    [SerializeField]
    private Text _title;
    [SerializeField]
    private VisitSquadInitializer[] _squads;
    [SerializeField]
    private VisitSquadInitializer _pvpSquad;
    [SerializeField]
    private DropDownButton _guildDropdown;
    [SerializeField]
    private GameObject _guildKickButton;

    /// <summary>
    /// Loaded from saved data in Initialize, and flipped and saved again by ShowStats.
    /// </summary>
    protected bool _showStats { get; private set; }

    public void Kick()
    {
        var popupModel = StandardPopupDataModel.CancelOk(BBLocalization.Get("popup_title_confirm_guild_kick"), BBLocalization.Get("popup_content_confirm_guild_kick"), () =>
        {
            // Runs only when the popup's OK action fires, and GamerGuild.Id names the member sent
            // in the kick request.
            model.Kick(model.GamerGuild.Id, Kicked, KickFailed);
        });
        MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene));
    }

    protected override void SceneController_OnModelChanged()
    {
        SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
        Initialize();
        InitializeGuild();
    }

    private void InitializeGuild()
    {
        // Both controls start hidden on every rebuild, so after a kick or a rank change only the
        // controls that still apply come back.
        _guildDropdown.gameObject.SetActive(false);
        _guildKickButton.gameObject.SetActive(false);
        if (model.GamerGuild != null &&
            model.VisitingGamerGuild != null &&
            model.GamerGuild.Id != model.VisitingGamerGuild.Id &&
            model.GamerGuild.GuildId == model.VisitingGamerGuild.GuildId)
        {
            _guildDropdown.gameObject.SetActive(true);

            List<string> rankOptions = new List<string>();
            // Without change-rank privilege the dropdown lists only the current rank, so it shows
            // the rank but offers no other choice.
            if (model.VisitingGamerGuild.CanChangeRank(model.GamerGuild.GuildRank))
            {
                foreach (int rank in model.VisitingGamerGuild.Privilege.ChangeRank)
                {
                    rankOptions.Add(((Const.GuildRank)rank).ToString());
                }
            }
            else
            {
                rankOptions.Add(model.GamerGuild.GuildRank.ToString());
            }

            this._guildDropdown.Init(
                rankOptions                                 /*!< [in] Drop down options */,
                model.GamerGuild.GuildRank.ToString()       /*!< [in] Current value */,
                this.GuildDropdownSelect                    /*!< [in] select callback */,
                null                                        /*!< [in] cancel callback */
                );


            // The kick button depends only on VisitingGamerGuild.CanKick for GamerGuild's current
            // rank.
            _guildKickButton.gameObject.SetActive(model.VisitingGamerGuild.CanKick(model.GamerGuild.GuildRank));
        }
    }

    private void GuildDropdownSelect(int index, string current)
    {
        // The options come from Privilege.ChangeRank only under this same check, so the index
        // lines up with that list. Without the privilege, a pick of the single listed option is
        // ignored.
        if (!model.VisitingGamerGuild.CanChangeRank(model.GamerGuild.GuildRank))
        {
            return;
        }
        var newRank = (Const.GuildRank)model.VisitingGamerGuild.Privilege.ChangeRank[index];
        if (model.GamerGuild.GuildRank != newRank)
        {
            // Handing over the Owner rank needs confirmation, and cancelling sets the dropdown
            // back to the current rank.
            if (newRank == Const.GuildRank.Owner)
            {
                var popupModel = StandardPopupDataModel.CancelOk("Warning: Changing Owners", "Are you sure you want to give up ownership?", () =>
                {
                    this.model.ChangeRank(this.model.GamerGuild.Id, (int)newRank, RankChanged);
                }, () =>
                {
                    this._guildDropdown.SetActive(this.model.GamerGuild.GuildRank.ToString());
                });
                MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene));
            }
            else
            {
                model.ChangeRank(model.GamerGuild.Id, (int)newRank, RankChanged, RankChangeFailed);
            }
        }
    }

    private void RankChanged(int rank)
    {
        // Stores the rank the request asked for and rebuilds the dropdown and the kick button to
        // match it.
        model.GamerGuild.GuildRank = (Const.GuildRank)rank;
        InitializeGuild();
    }

    private void RankChangeFailed(int errorCode)
    {
        var header = BBLocalization.Get("error_guild_error_title");
        // One specific error code gets the promote-failed text, and any other code falls back to a
        // try-again message.
        var detail = errorCode == 1027005
            ? BBLocalization.Get("popup_content_guild_promote_failed")
            : BBLocalization.Get("ui_try_again");
        var popupModel = StandardPopupDataModel.Ok(header, detail);
        MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene));
    }

    private void Kicked()
    {
        // With GamerGuild cleared, InitializeGuild leaves both guild controls hidden.
        model.GamerGuild = null;
        InitializeGuild();
    }

    private void KickFailed(int errorCode)
    {
        var header = BBLocalization.Get("error_guild_error_title");
        var detail = errorCode == 1027005
            ? BBLocalization.Get("popup_content_guild_kick_failed")
            : BBLocalization.Get("ui_try_again");
        var popupModel = StandardPopupDataModel.Ok(header, detail);
        MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene));
    }

    void Initialize()
    {
        _title.text = string.Format("{0}'s Squads", model.Profile.Nickname);

        var gamerCharDecks = model.MainDecks;
        if (gamerCharDecks != null && gamerCharDecks.Count > 0)
        {
            // Decks beyond the number of squad views are skipped, and null squad entries are
            // passed over.
            for (int i = 0; i < gamerCharDecks.Count; i++)
            {
                if (i < _squads.Length)
                {
                    var squad = _squads[i];
                    if (squad != null)
                    {
                        squad.Init(gamerCharDecks, i, model.MainDeckType, model.Profile, OnSelectCharacter);
                    }
                }
            }
        }
        else
        {
            // With no decks, each squad is initialised with null, which clears its commanders and
            // attaches no selection callback.
            foreach (var squad in _squads)
            {
                squad.Init(null, 0, model.MainDeckType, model.Profile);
            }
        }


        // The PvP squad always shows deck 0 of the profile's PvP decks.
        _pvpSquad.Init(model.Profile.PvpDecks, 0, Const.DeckType.Pvp, model.Profile, OnSelectPvpCharacter);

        _showStats = GetData("showStats", false);
        if (_showStats)
        {
            RefreshStatsForCommanders();
        }
    }

    private void OnSelectCharacter(CharacterStats selectedCharacter)
    {
        CharacterProfileStats[] profileStats = model.MainCharacterStats;
        // The picked commander is found by id in the flat stats array, so the detail scene opens
        // on it. FindIndex gives -1 when no entry matches.
        var origIndex = Array.FindIndex(profileStats, cs => cs.Id == selectedCharacter.Id);
        VisitDetailSceneModel detailModel = new VisitDetailSceneModel(profileStats, origIndex);
        MVPStack.Instance.Push(new Scene(SceneName.CommanderDetailsScene, detailModel));
    }

    private void OnSelectPvpCharacter(CharacterStats selectedCharacter)
    {
        CharacterProfileStats[] profileStats = model.PvpCharacterStats;
        var origIndex = Array.FindIndex(profileStats, cs => cs.Id == selectedCharacter.Id);
        VisitDetailSceneModel detailModel = new VisitDetailSceneModel(profileStats, origIndex);
        MVPStack.Instance.Push(new Scene(SceneName.CommanderDetailsScene, detailModel));
    }

    /// <summary>
    /// True when at least one commander in the main squads or the PvP squad has stats. If every
    /// slot is empty the count stays 0, and ShowStats does nothing.
    /// </summary>
    bool IsTogglable
    {
        get
        {
            int count = 0;
            foreach (var squad in _squads)
            {
                foreach (var commander in squad.commanderInitializers)
                {
                    count += commander.CharacterStats != null ? 1 : 0;
                }
            }

            foreach (var pvpCommander in _pvpSquad.commanderInitializers)
            {
                count += pvpCommander.CharacterStats != null ? 1 : 0;
            }
            return count > 0;
        }
    }

    void RefreshStatsForCommanders()
    {
        foreach (var squad in _squads)
        {
            foreach (var commander in squad.commanderInitializers)
            {
                // Stats are shown only for commanders that have stats, and only while the flag is
                // on.
                commander.statsReference.Show(commander.CharacterStats != null && this._showStats);
            }
        }
        foreach (var pvpCommander in _pvpSquad.commanderInitializers)
        {
            pvpCommander.statsReference.Show(pvpCommander.CharacterStats != null && this._showStats);
        }
    }

    public void ShowStats()
    {
        if (IsTogglable)
        {
            // The toggled flag is saved so that later Initialize calls restore it.
            _showStats = !_showStats;
            RefreshStatsForCommanders();

            SaveData("showStats", _showStats);
        }
    }



}
