/*
 * Drives the tournament event screen, which shows one of four panels: registration intro, zone
 * selection, registered info or tournament info. On model change it sets titles and background and
 * starts a chain of fetches: tournament data, then the last bracket, then match data. The outcome
 * of the match data picks the registered panel, the registration panel or the closed popup.
 * Registering through the zone selector posts to the server and restarts the chain at the bracket
 * fetch. It also pushes a pending PvP result popup, and it opens the PvP match scene when a panel
 * reports that a match is ready.
 */
using System.Timers;

using BridaFen.MVP;

using BridaFen.TournamentModule.Model;
using BridaFen.TournamentModule.UI;

using ThriftMasterData.Extensions;

using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

using static EventStatus;
using TournamentWrapper;

public class TournamentEventSceneController : SceneController<TournamentEventModel>
{
    #region MEMBERS
    [SerializeField]
    private Text _titleLabel;

    [SerializeField]
    private Text _HeaderLabel;

    [SerializeField]
    private TextureProxy _textureProxy;

    [SerializeField]
    private TournamentRegistrationController _registrationController;
    [SerializeField]
    private TournamentZoneSelectionController _zoneController;
    [SerializeField]
    private TournamentRegisteredController _registeredInfoController;
    [SerializeField]
    private TournamentInfoController _infoController;

    #endregion //MEMBERS

    #region METHODS

    protected override void SceneController_OnModelChanged()
    {
        this._HeaderLabel.text = this._titleLabel.text = model.Event.Name;

        ThriftMasterData.EventDetail eventDetail = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().EventDetail[model.Event.Id];
        this._textureProxy.ChangeAsset(AssetPath.GetEventProgressBackgroundAssetPath(eventDetail.EventProgressBg));
        // A failure to fetch tournament data or match data ends at the closed popup, whose button
        // sends the player back home.
        TournamentManager.FetchTournamentData(model.SnovaTournamentId,
            FetchInitialBracket,
            ShowRegistrationClosedPopup);

        if (model != null && model.PvpResultModel != null)
        {
            // For a loss with the preference on, the result popup gets a defeat popup callback;
            // choosing to visit the squad instead sets ShowDefeatPopUp so the popup shows on a
            // later model change.
            if (!model.PvpResultModel.PvpResult.win && BBPrefs.DefeatPopupEnabled)
            {
                model.PvpResultModel.GoToDefeatPopUpCb = SceneRouter.ShowDefeatPopUpAfterPvp;
                model.PvpResultModel.OnVisitSquad = () => { model.ShowDefeatPopUp = true;   };
            }

            Singleton<MVPStack>.Instance.Push(new Popup(model.PvpResultModel, model.PvpResultModel.scene));
            // Cleared after the push so the same result popup is not shown again on the next model
            // change.
            model.PvpResultModel = null;
        }
        else if (model.ShowDefeatPopUp)
        {
            // Reset before showing, so the defeat popup appears only once.
            model.ShowDefeatPopUp = false;
            SceneRouter.ShowDefeatPopUpAfterPvp();
        }
    }

    void FetchInitialBracket()
    {
        // Success and failure of the bracket fetch both continue to the match data, so a missing
        // bracket does not halt the screen.
        TournamentManager.FetchLastBracket(model.SnovaTournamentId, FetchNextMatch,FetchNextMatch);
    }

    void FetchNextMatch()
    {
        TournamentManager.FetchMatchData(model.SnovaTournamentId, ShowAlreadyRegistered, ShowRegistration, ShowRegistrationClosedPopup);
    }

    void ShowInfo()
    {
        //setting visibility
        _registrationController.gameObject.SetActive(false);
        _zoneController.gameObject.SetActive(false);
        _registeredInfoController.gameObject.SetActive(false);
        _infoController.gameObject.SetActive(true);

        //setting data
        _infoController.InitUI(model, OnMatchReady, ShowRegistrationClosedPopup);
    }

    void ShowAlreadyRegistered()
    {
        //setting visibility
        _registrationController.gameObject.SetActive(false);
        _zoneController.gameObject.SetActive(false);
        _registeredInfoController.gameObject.SetActive(true);
        _infoController.gameObject.SetActive(false);

        //setting data
        _registeredInfoController.RefreshUI(model, OnMatchReady, ShowInfo);
    }

    void ShowRegistration()
    {
        // Once the intro has been seen, later registration states skip it and go straight to zone
        // selection.
        if (model.RegSceneAlreadyShown)
        {
            ShowZoneSelector();
            return;
        }

        //setting visibility
        _registrationController.gameObject.SetActive(true);
        _zoneController.gameObject.SetActive(false);
        _registeredInfoController.gameObject.SetActive(false);
        _infoController.gameObject.SetActive(false);

        //setting data
        _registrationController.RefreshUI(model);
    }

    public void ShowZoneSelector()
    {
        // pvp isn't unlocked - ask to do tutorial
        if (!Singleton<TutorialController>.Instance.IsPvpStepsComplete && !ThriftMasterData.AvailableFeature.IsFeatureAvailable(Const.AvailableFeatures.TournamentTutorialOverride))
        {
            SceneRouter.ShowToPvpTutorialPopup();
            return;
        }

        model.RegSceneAlreadyShown = true;

        //setting visibility
        _registrationController.gameObject.SetActive(false);
        _zoneController.gameObject.SetActive(true);
        _registeredInfoController.gameObject.SetActive(false);
        _infoController.gameObject.SetActive(false);

        //setting data
        _zoneController.RefreshUI(model, AfterNewlyRegistered, ShowRegistrationFullPopup);
    }

    private void AfterNewlyRegistered()
    {
        // After registering, the chain restarts at the bracket fetch, so the panels are picked
        // again from fresh match data.
        model.RegsiterOnServer(FetchInitialBracket);
    }

    public void OnHowToPlayClick()
    {
        string newsURL = model.TournamentData.NewsUrl;
        if (!string.IsNullOrEmpty(newsURL))
        {
            WebViewPopupModel popupModel = new WebViewPopupModel(newsURL);
            MVPStack mvpStack = Singleton<MVPStack>.Instance;
            mvpStack.Push(new Popup(popupModel, popupModel.scene));
        }
    }

    public void OnTipsClick()
    {
        ThriftMasterData.EventDetail eventDetail = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().EventDetail[model.Event.Id];
        string eventTipsURL = eventDetail.EventTipsURL;
        // Opens eventTipsURL through Unity's Application.OpenURL.
        Application.OpenURL(eventTipsURL);
    }

    private void ShowRegistrationFullPopup()
    {
        var dataModel = StandardPopupDataModel.Ok(BBLocalization.Get("ui_tournament_reg_full_popup_title"), BBLocalization.Get("ui_tournament_reg_full_popup_desc"));
        MVPStack mvpStack = Singleton<MVPStack>.Instance;
        mvpStack.Push(new Popup(dataModel, dataModel.scene));
    }

    private void ShowRegistrationClosedPopup()
    {
        var dataModel = StandardPopupDataModel.Ok(BBLocalization.Get("ui_tournament_reg_closed_popup_title"), BBLocalization.Get("ui_tournament_reg_closed_popup_desc"),
                                                  () => Singleton<MVPStack>.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll));
        MVPStack mvpStack = Singleton<MVPStack>.Instance;
        mvpStack.Push(new Popup(dataModel, dataModel.scene));
    }

    private void OnMatchReady()
    {
        ThriftMasterData.Tournament tournamentData = model.TournamentData;
        if (tournamentData != null)
        {
            PvpMatchSceneModel pvpMatchSceneModel = new PvpMatchSceneModel(Const.PvpMatchupType.Tournament, model.Event.PvpBattleType, model.Event.PvpRankType, model.Event);
            // Without a next match the PvP scene starts with no tournament parameters.
            if (TournamentManager.HasNextMatch)
            {
                pvpMatchSceneModel.TournamentParams = new TournamentMatchParams(tournamentData.Id, TournamentManager.SnovaNextMatch);
            }
            Singleton<MVPStack>.Instance.Push(new Scene(SceneName.PvpMatchScene, pvpMatchSceneModel));
        }
    }

    #endregion //METHODS
}
