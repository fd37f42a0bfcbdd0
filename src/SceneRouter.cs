/*
 * Static navigation routes that turn a requested destination into pushes onto the shared
 * MVPStack.Instance, building each scene's or popup's model from state read through
 * SuperNovaModelManager and master data. Feature gates, tutorial progress, the gamer's in-stage
 * flag and live event status decide whether the destination, a fallback scene or an explanatory
 * popup is pushed. Many routes with a replaceAll option first push HomeScene with ReplaceAll |
 * History | DontPop and only then the destination, so push order matters. Banner and defeat
 * redirects enter through RedirectToScene, which parses a destination into a SceneName and
 * dispatches through ToScene to the specific routes. Routes that need server data push from
 * BBRequest callbacks, and the IEnumerator routes poll a completion flag each frame, so they only
 * run when started as coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json;
using ThriftMasterData;
using Thrift.Collections;

public static class SceneRouter {
    
    /// <summary>
    /// Opens the guild home, or an unlock popup when the "Guild" tutorial feature is still
    /// disabled. The model carries the gamer's guild id only when State is HasGuild; a GamerGuild
    /// in any other state yields GuildId 0 with the GamerGuild still attached, and no GamerGuild at
    /// all yields an empty model.
    /// </summary>
    public static void ToGuildHomeScene(bool replaceAll = false) {
        if (!TutorialFeatureDisabler.GetFeatureEnabled("Guild")) {
            var popupModel = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_guild_unlock"), BBLocalization.Get("popup_content_guild_unlock"));
            MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true));
            return;
        }

        var gamerGuild = SuperNovaModelManager.Instance.Get<GamerGuild>();
        GuildHomeModel model;

        if (gamerGuild != null) {
            var guildId = gamerGuild.State == Const.GamerGuildState.HasGuild ? gamerGuild.GuildId : 0;
            model = new GuildHomeModel {
                GuildId = guildId,
                GamerGuild = gamerGuild
            };
        } else {
            model = new GuildHomeModel();
        }
        
        // With replaceAll, HomeScene is pushed first and the guild home then goes on top with
        // ReplaceAll; the same base-then-destination order recurs in the other replaceAll routes.
        if (replaceAll) {
            MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
        }
        MVPStack.Instance.Push(new Scene(SceneName.GuildHomeScene) {Model = model}, StackBehaviour.ReplaceAll);
    }  

    /// <summary>
    /// Visiting the gamer's own guild id redirects to ToGuildHomeScene with replaceAll false, so
    /// the model with VisitId is only built for other guilds. ugsSessionId is passed through to the
    /// model unchanged, empty by default.
    /// </summary>
    public static void ToGuildVisitScene(long guildId, string ugsSessionId = "") {
        if (!TutorialFeatureDisabler.GetFeatureEnabled("Guild")) {
            var popupModel = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_guild_unlock"), BBLocalization.Get("popup_content_guild_unlock"));
            MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true));
            return;
        }

        var gamerGuild = SuperNovaModelManager.Instance.Get<GamerGuild>();

        if (gamerGuild != null && gamerGuild.State == Const.GamerGuildState.HasGuild && guildId == gamerGuild.GuildId) {
            ToGuildHomeScene();
        } else {
            var sb = StackBehaviour.None;
            // Replace is chosen only when the current scene is GuildHomeScene and the stack depth
            // is not 1; for example, visiting from a guild home at depth 3 replaces that entry,
            // while at depth 1 or from any other scene the visit is pushed with None.
            if (MVPStack.Instance.CurrentScene == SceneName.GuildHomeScene && MVPStack.Instance.Depth != 1) {
                sb = StackBehaviour.Replace; // If scene in Guild Home Stack is not home
            }
            var model = new GuildHomeModel { 
                VisitId = guildId,
                UgsSessionId = ugsSessionId
            };
            
            MVPStack.Instance.Push(new Scene(SceneName.GuildHomeScene) { Model = model }, sb);
        }
    }
    
    /// <summary>
    /// Resolves which deck the visit shows before requesting the target gamer's profile, then
    /// pushes VisitScene from the response callback. An explicit defaultDeckType wins; otherwise
    /// None becomes Platoon when the current main event is live and a platoon event, else Normal.
    /// Example: called with None while a live platoon main event runs, the request asks for the PvP
    /// and platoon decks only. Ugs is reached only when passed in explicitly.
    /// </summary>
    public static void ToVisitScene(long targetGamerId, GamerGuild tagetGamerGuild = null, bool redirectToGuildHomeAfter = false, Const.DeckType defaultDeckType = Const.DeckType.None) {
        var mainDeckType = defaultDeckType;
        if (mainDeckType == Const.DeckType.None) {
            // EventStatus must be registered in the model manager on this path, because
            // GetCurrentMainEvent is called on it directly.
            var eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
            var mainEvt = eventStatus.GetCurrentMainEvent();
            if (mainEvt != null && mainEvt.IsLive && mainEvt.IsPlatoon) {
                mainDeckType = Const.DeckType.Platoon;
            }
        }
        if (mainDeckType == Const.DeckType.None) {
            mainDeckType = Const.DeckType.Normal;
        }
        
        // The PvP deck is always requested; exactly one of the PvE, platoon and UGS flags is true,
        // matching mainDeckType.
        var request = new GamerProfileRequest {
            GamerId = targetGamerId,
            Options = new GamerProfileRequest.DeckOptions {
                IncludePvpDeck = true,
                IncludePveDeck = mainDeckType == Const.DeckType.Normal,
                IncludePlatoonDeck = mainDeckType == Const.DeckType.Platoon,
                IncludeUgsDeck = mainDeckType == Const.DeckType.Ugs
            }
        };

        // The request object is appended to the query string through its string conversion. When
        // the call fails or the profile is null, the callback pushes nothing and the stack is left
        // unchanged.
        BBRequest.Instance.Get<SupernovaResponseData<GamerProfileResponse>>("/gamer/profile?" + request, delegate(SupernovaResponseData<GamerProfileResponse> response) {
            if (response.Success && response.Result.Profile != null) {
                var gamerGuild = SuperNovaModelManager.Instance.Get<GamerGuild>();

                // This is needed to fix the stack when a visit to another gamer happen while you're on guild home scene
                if (redirectToGuildHomeAfter) {
                    // The guild home base carries the gamer's guild id and GamerGuild when one is
                    // loaded, or an empty model otherwise.
                    var model = new GuildHomeModel();
                    if (gamerGuild != null) {
                        model.GuildId = gamerGuild.GuildId;
                        model.GamerGuild = gamerGuild;
                    }

                    MVPStack.Instance.Push(new Scene(SceneName.GuildHomeScene) { Model = model }, StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
                }

                // VisitSceneModel receives the target's guild (null by default), the viewing
                // gamer's own guild and the resolved deck type.
                MVPStack.Instance.Push(new Scene(SceneName.VisitScene, new VisitSceneModel(response.Result.Profile, tagetGamerGuild, gamerGuild, mainDeckType)));
            }
        });
    }
    
    /// <summary>
    /// A positive id goes through ToGachaListScene with Replace; an id of zero or below, an id
    /// missing from the available gachas, or a gacha without a primary offer all end in onError,
    /// which logs a warning and falls back to the featured gacha.
    /// </summary>
    public static void ToGachaScene(int gachaId) {
        var onError = new Action(() => {
            Log.Warning("SceneRouter: GachaScene requested, but GachaId is invalid");
            WorkQueue.Instance.StartCoroutine(ToFeaturedGacha());
        });

        if (gachaId > 0) {
            WorkQueue.Instance.StartCoroutine(ToGachaListScene(gachaId, StackBehaviour.Replace, false, onError));
        } else {
            onError();
        }
    }

    public static void ToUrl(string url) {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Goes straight to the event's progress scene when evt is non-null and eligible; otherwise the
    /// fallback is chosen by eventType, which defaults to "SD".
    /// </summary>
    public static void ToEventProgressScene(EventStatus.Event evt, string eventType = "SD", StackBehaviour stackBehaviour = StackBehaviour.None) {
        if (evt != null && CanGoToEventProgress(evt)) {
            ToEventProgress(evt, stackBehaviour);
        } else {
            ToEventProgressFallback(eventType);
        }
    }

    /// <summary>
    /// The roster opens for gear with an inventory-full reminder and multi-sell enabled.
    /// </summary>
    public static void ToEquipmentRosterScene(bool replaceAll = false) {
        var model = new EquipmentRosterTableViewModel(null, updateInProductType: Const.EquipmentViewProductType.Gear);
        model.RemindInventoryFull = true;
        model.CanMultiSell = true;

        if (replaceAll) {
            MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
        }

        // Pushed without an explicit StackBehaviour, on top of the HomeScene base when replaceAll
        // is set.
        MVPStack.Instance.Push(new Scene(SceneName.EquipmentRosterScene, model));
    }

    public static void ToRosterSelectionScene(bool replaceAll = false) {
        var model = new RosterTableViewModel();
        model.RemindInventoryFull = true;
        
        if (replaceAll) {
            MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
        }

        MVPStack.Instance.Push(new Scene(SceneName.RosterSelectionScene, model));
    }

    /// <summary>
    /// Opens the squad scene built from the gamer's own squad; unlike the roster routes, the
    /// destination is pushed with ReplaceAll even after the HomeScene base is seeded.
    /// </summary>
    public static void ToCommanderScene(bool replaceAll = false) {
        var squadModel = new SquadSceneModel();
        squadModel.squadModel = SquadModel.FromGamer;

        if (replaceAll) {
            MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
        }
        MVPStack.Instance.Push(new Scene(SceneName.SquadScene, squadModel), StackBehaviour.ReplaceAll);
    }

    #region private
    /// <summary>
    /// Scans EventStatus.Events in order and opens progress for the first event that is not a PvP
    /// tournament and that CanGoToEventProgress accepts. If EventStatus is missing or no event
    /// qualifies, ToEventProgressFallback handles eventType, so the default "SD" opens the events
    /// region list.
    /// </summary>
    private static void ToRegularEventProgress(string eventType = "SD", StackBehaviour stackBehaviour = StackBehaviour.None) {
        var eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
         
        if (eventStatus != null) {
            foreach (var evt in eventStatus.Events) {
                if (!evt.IsPvpTournament && CanGoToEventProgress(evt)) {
                    // Make sure that the back button works properly.
                    MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
                    
                    ToEventProgress(evt, stackBehaviour);
                    return;
                }
            }
        }

        ToEventProgressFallback(eventType);
    }
    
    /// <summary>
    /// Tournament counterpart of ToRegularEventProgress: the current tournament event is used when
    /// eligible, otherwise the "Pvp" fallback opens the PvP list. No HomeScene base is pushed on
    /// this path.
    /// </summary>
    private static void ToTournamentEventProgress(StackBehaviour sb = StackBehaviour.None) {
        var tournamentEventStatus = SuperNovaModelManager.Instance.Get<EventStatus>().GetCurrentTournamentEvent();
        if (tournamentEventStatus != null && CanGoToEventProgress(tournamentEventStatus)) {
            ToEventProgress(tournamentEventStatus, sb);
        } else {
            ToEventProgressFallback("Pvp");
        }
    }

    /// <summary>
    /// eventType is matched case-insensitively, so "sd" and "PVP" are accepted as well; any other
    /// value pushes nothing. The "SD" branch goes through ToRegionListScene, so the in-stage popup
    /// can appear instead.
    /// </summary>
    private static void ToEventProgressFallback(string eventType) {
        if (string.Compare(eventType, "SD", true) == 0) {
            ToRegionListScene(true);
        } else if (string.Compare(eventType, "Pvp", true) == 0) {
            var eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>().GetAnyLiveEventByType("Pvp", false);
            MVPStack.Instance.Push(new Scene(SceneName.PvpListScene, new PvpListSceneModel(eventStatus)));
        }
    }

    /// <summary>
    /// A tournament is tested first, so an event that is both a tournament and flagged
    /// ShouldShowEventProgress goes to the tournament scene. Events that are not live, or match
    /// neither case, push nothing; all callers test CanGoToEventProgress first, which checks the
    /// same conditions, so one of the two pushes happens.
    /// </summary>
    private static void ToEventProgress(EventStatus.Event evt, StackBehaviour sb) {
        if (evt.IsLive) {
            if (evt.IsPvpTournament) {
                MVPStack.Instance.Push(new Scene(SceneName.TournamentEventProgressScene) { Model = new TournamentEventModel(evt.TournamentId, evt) }, sb);
            } else if (evt.ShouldShowEventProgress) {
                MVPStack.Instance.Push(new Scene(SceneName.EventProgressScene) { Model = new EventProgressModel(evt.Id) }, sb);
            }
        }
    }

    /// <summary>
    /// Mirrors the branch conditions of ToEventProgress, so a true result means ToEventProgress
    /// will push a scene.
    /// </summary>
    private static bool CanGoToEventProgress(EventStatus.Event evt) {
        if (evt.IsLive && (evt.IsPvpTournament || evt.ShouldShowEventProgress)) {
            return true;
        }

        return false;
    }
    #endregion
    
    // Note: "stackBehavior" should not contain StackBehaviour.History
    public static IEnumerator ToGachaScene(Gacha gacha, StackBehaviour stackBehavior, bool skipConfirmation = false, Action onSuccess = null, Action onError = null) {

        // The loading popup is shown before any work and hidden at the end of both branches,
        // including the one where the gacha has no primary offer. gachaDetail may be absent from
        // master data and is passed to the model either way.
        var loadingId = LoadingPopupManager.Show();

        var primaryOffer = gacha.GetPrimaryOffer();
        if (primaryOffer != null) {

            var offerDetail = SuperNovaModelManager.Instance.Get<MasterData>().GachaOfferDetail.TryGetValue(primaryOffer.Id);
            var gachaDetail = SuperNovaModelManager.Instance.Get<MasterData>().GachaDetail.TryGetValue(gacha.Id);

            // The layout prefab is preloaded, and the coroutine waits for it, only when offer
            // detail exists; without it the scene is still pushed, with a null offer detail.
            if (offerDetail != null) {
                var prefabPath = AssetPath.GetGachaLayoutPrefabPath(offerDetail.LayoutPrefabFilePath);

                List<string> paths = new List<string> {prefabPath};
                yield return AssetBundleManager.Instance.StartCoroutine(AssetBundleManager.Instance.PreloadAssets(paths));
            }

            MVPStack.Instance.Push(new Scene(SceneName.GachaScene, new GachaSceneModel(gacha, gachaDetail, offerDetail, skipConfirmation)), stackBehavior);
            // onSuccess runs right after the push, before the loading popup is hidden.
            if (onSuccess != null) {
                onSuccess();
            }
        } else if (onError != null) {
            onError();
        }

        LoadingPopupManager.Hide(loadingId);
    }

    /// <summary>
    /// Fetches the gacha list and, when gachaId is among the available gachas, pushes
    /// GachaListScene with History plus the caller's flags, then starts ToGachaScene with None so
    /// the gacha itself lands on top of the list. The coroutine ends only after the callback has
    /// run.
    /// </summary>
    public static IEnumerator ToGachaListScene(int gachaId, StackBehaviour stackBehavior, bool skipConfirmation, Action onError = null) {
        bool found = false;

        if (gachaId > 0) {
            bool isRequestComplete = false;
            BBRequest.Instance.Get<SupernovaResponseData<GachaResponse>>("/gacha", delegate(SupernovaResponseData<GachaResponse> response) {
                isRequestComplete = true;
                if (response.Success) {
                    var gacha = response.Result.GetAvailableGachas().Find(g => g.Id == gachaId);
                    found = gacha != null;
                    if (found) {
                        // A ReplaceAll request gains DontPop: for example, Replace is pushed as
                        // History | Replace, while ReplaceAll is pushed as History | ReplaceAll |
                        // DontPop.
                        if (stackBehavior.HasFlag(StackBehaviour.ReplaceAll)) {
                            stackBehavior |= StackBehaviour.DontPop;
                        }
                        MVPStack.Instance.Push(new Scene(SceneName.GachaListScene), StackBehaviour.History | stackBehavior);
                        // The nested coroutine runs on WorkQueue independently of this one and
                        // gets the same onError, so a listed gacha with no primary offer still
                        // reports through it.
                        WorkQueue.Instance.StartCoroutine(SceneRouter.ToGachaScene(gacha, StackBehaviour.None, skipConfirmation, () => { }, onError));
                    }
                }
            });
            // Polls once per frame until the callback sets isRequestComplete; found is read only
            // after this wait.
            while (!isRequestComplete) { yield return null; }
        }
        // onError fires when gachaId is not positive, the request fails, or the id is not among
        // the available gachas.
        if (!found && onError != null) {
            onError();
        }
    }

    /// <summary>
    /// Opens the featured gacha on a GachaListScene base only when the gacha-list tutorial step is
    /// complete, the direct-gacha feature is available and some available gacha is Featured. In
    /// every other successful case the gacha list replaces the current scene, with the response as
    /// its model. onError here runs only when the request fails.
    /// </summary>
    public static IEnumerator ToFeaturedGacha(Action onError = null) {
        bool isRequestComplete = false;
        BBRequest.Instance.Get<SupernovaResponseData<GachaResponse>>("/gacha", delegate(SupernovaResponseData<GachaResponse> response) {
            isRequestComplete = true;
            if (response.Success) {
                bool found = false;
                if (TutorialController.IsGachaListStepComplete) {
                    var isFeatureAvailable = ThriftMasterData.AvailableFeature.IsFeatureAvailable(Const.AvailableFeatures.FeatureGachaDirect);
                    if (isFeatureAvailable) {
                        var gacha = response.Result.GetAvailableGachas().Find(g => g.Featured);
                        found = gacha != null;
                        if (found) {
                            // Show home -> gachalist -> gacha
                            MVPStack.Instance.Push(new Scene(SceneName.GachaListScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
                            // Passes an empty onSuccess and forwards onError, which then also
                            // covers a featured gacha without a primary offer.
                            WorkQueue.Instance.StartCoroutine(SceneRouter.ToGachaScene(gacha, StackBehaviour.None, false, () => { }, onError));
                        }
                    }
                }
                
                if (!found) {
                    MVPStack.Instance.Push(new Scene(SceneName.GachaListScene, new GachaListModel(response.Result)), StackBehaviour.Replace);
                }
            } else if (onError != null) {
                onError();
            }
        });
        while (!isRequestComplete) { yield return null; }
    }
    
    /// <summary>
    /// While the gamer is in a stage, the in-progress popup is shown instead, with
    /// onSquadInCombatCancel as its cancel action. Otherwise the list opens in Normal state, or in
    /// Events state when gotoEvents is set and an SD event exists; a missing SD event is logged and
    /// the Normal list opens anyway.
    /// </summary>
    public static void ToRegionListScene(bool gotoEvents, Action onSquadInCombatCancel = null) {
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        if (gamer.IsInStage) {
            ShowStageInProgressPopup(onSquadInCombatCancel);
        } else {
            var model = new RegionListSceneModel {State = RegionListSceneModel.RegionListState.Normal};
            
            if (gotoEvents) {
                if (EventStatus.EventSD.DoesEventSDExist) {
                    model.State = RegionListSceneModel.RegionListState.Events;
                } else {
                    Log.Error("Event RegionListScene requested, but no events are active");
                }
            }
            MVPStack.Instance.Push(new Scene(SceneName.RegionListScene) {Model = model}, StackBehaviour.ReplaceAll);
        }
    }

    /// <summary>
    /// Checks run in this order: in-stage popup, then the event lock popup for event regions when
    /// events are disabled for the gamer, then daily regions, which open the events region list
    /// instead of a stage list. A positive regionId that is not an event region, or is an available
    /// one, gets its stage list; a zero or negative id, or an unavailable event region, falls back
    /// to the events region list.
    /// </summary>
    public static void ToStageListScene(int regionId, Action onSquadInCombatCancel = null, bool replaceAll = false, bool hideRaidChest = false) {
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        if (gamer.IsInStage) {
            ShowStageInProgressPopup(onSquadInCombatCancel);
        } else {
            var isEventRegion = EventStatus.IsEventRegion(regionId);
            if (isEventRegion && !EventStatus.IsEventsEnabledForGamer) {
                ShowEventLockedPopupYesNo();
            } else {
                if(EventStatus.IsDailyRegion(regionId)){
                    var model = new RegionListSceneModel {
                     State = RegionListSceneModel.RegionListState.Events
                    };
                    MVPStack.Instance.Push(new Scene(SceneName.RegionListScene) {Model = model}, StackBehaviour.ReplaceAll);
                }
                else if (regionId > 0) {
                    if (!isEventRegion || EventStatus.IsEventRegionAvailable(regionId)) {
                        if (replaceAll) {
                            MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
                        }

                        // The intermediate screen is built only for replaceAll or when starting
                        // from HomeScene; from any other scene the stage list is pushed straight
                        // onto the current stack. Example with replaceAll: a region whose live
                        // event shows progress gets HomeScene, EventProgressScene, StageListScene,
                        // while a region with no live event gets HomeScene, RegionListScene in
                        // Normal state, StageListScene.
                        if (replaceAll || MVPStack.Instance.CurrentScene == SceneName.HomeScene) {
                            var liveEvent = EventStatus.GetLiveEventForRegion(regionId);
                            if (liveEvent != null && liveEvent.ShouldShowEventProgress) {
                                MVPStack.Instance.Push(new Scene(SceneName.EventProgressScene) { Model = new EventProgressModel(liveEvent.Id) }, StackBehaviour.History);
                            } else {
                                var regionListState = liveEvent == null ? RegionListSceneModel.RegionListState.Normal : RegionListSceneModel.RegionListState.Events;
                                var model = new RegionListSceneModel {State = regionListState};
                                MVPStack.Instance.Push(new Scene(SceneName.RegionListScene, model), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
                            }
                        }
                        var stageListModel = new StageListSceneController.StageListSceneModel {RegionId = regionId};
                        MVPStack.Instance.Push(new Scene(SceneName.StageListScene) {Model = stageListModel}, StackBehaviour.None);
                    } else {
                        ToRegionListScene(true);
                    }
                } else {
                    ToRegionListScene(true);
                }
            }
        }
    }

    /// <summary>
    /// The OK action returns to StageScene with Replace only when GamerCurrentStage is still
    /// active, and pushes nothing otherwise. The cancel action is onSquadInCombatCancel, which may
    /// be null.
    /// </summary>
    public static void ShowStageInProgressPopup(Action onSquadInCombatCancel = null) {
        var popupModel = StandardPopupDataModel.CancelOk(BBLocalization.Get("popup_title_stage_in_progress"), BBLocalization.Get("popup_content_stage_in_progress"),
            () => {
                var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
                if (gamerCurrentStage.IsActive) {
                    MVPStack.Instance.Push(new Scene(SceneName.StageScene), StackBehaviour.Replace);
                }
            }, onSquadInCombatCancel);
        MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true), StackBehaviour.None);
    }
    
    /// <summary>
    /// The supplied action opens the region list in Normal state, going through the in-stage check
    /// again; the other button gets null.
    /// </summary>
    public static void ShowEventLockedPopupYesNo() {
        var popupModel = StandardPopupDataModel.NoYes(BBLocalization.Get("popup_title_event_unlock"), BBLocalization.Get("popup_content_event_unlock"),
            () => { ToRegionListScene(false); }, null);
        MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true), StackBehaviour.None);
    }
    public static void ShowEventLockedPopupOk() {
        var popupModel = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_event_unlock"), BBLocalization.Get("popup_content_event_unlock"));
        MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true), StackBehaviour.None);
    }
    public static void ShowDailyEventLockedPopupOk() {
        var popupModel = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_daily_event_unlock"), BBLocalization.Get("popup_content_daily_event_unlock"));
        MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true), StackBehaviour.None);
    }
    
    /// <summary>
    /// The tutorial popup intercepts only a platoon "Pvp" event while the PvP tutorial steps are
    /// incomplete. A "Pvp" event with ELO ranking goes straight to matchmaking; everything else,
    /// including a null evt, opens the PvP list for that event.
    /// </summary>
    public static void ToPvp(EventStatus.Event evt) {
        if (!TutorialController.Instance.IsPvpStepsComplete && evt != null && evt.Type == "Pvp" && evt.PvpBattleType == Const.PvpBattleType.PLATOON) {
            ShowToPvpTutorialPopup();
        } else {
            if (evt != null && evt.Type == "Pvp" && evt.PvpRankType == Const.PvpRankType.ELO) {
                var pvpMatchSceneModel = new PvpMatchSceneModel(Const.PvpMatchupType.NONE, evt.PvpBattleType, evt.PvpRankType, evt, 0);
                MVPStack.Instance.Push(new Scene(SceneName.PvpMatchScene, pvpMatchSceneModel));
            } else {                
                MVPStack.Instance.Push(new Scene(SceneName.PvpListScene, new PvpListSceneModel(evt)));
            }
        }
    }
    /// <summary>
    /// The confirming action opens matchmaking for a squad, LP-ranked match with no event attached.
    /// </summary>
    public static void ShowToPvpTutorialPopup() {
        var popupModel = StandardPopupDataModel.NoYes(BBLocalization.Get("popup_title_to_pvp_tutorial"), BBLocalization.Get("popup_content_to_pvp_tutorial"), () => {
            var pvpMatchSceneModel = new PvpMatchSceneModel(Const.PvpMatchupType.NONE, Const.PvpBattleType.SQUAD, Const.PvpRankType.LP, null, 1);
            MVPStack.Instance.Push(new Scene(SceneName.PvpMatchScene, pvpMatchSceneModel), StackBehaviour.None);
        }, null);
        MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true));
    }

    public static void ToGuidance(bool replaceAll = false) {
        if (replaceAll) {
            MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
        }
        
        var model = new GuidanceListModel();
        MVPStack.Instance.Push(new Scene(SceneName.GuidanceListScene, model), StackBehaviour.None);
    }
    
    /// <summary>
    /// Gated on the "Research" tutorial feature, and uses the masteries unlock popup text when
    /// locked.
    /// </summary>
    public static void ToResearch(bool replaceAll = false) {
        if (!TutorialFeatureDisabler.GetFeatureEnabled("Research")) {
            var popupModel = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_masteries_unlock"), BBLocalization.Get("popup_content_masteries_unlock"));
            MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true));
            return;
        }

        if (replaceAll) {
            MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
        }

        var model = new ResearchSceneModel();
        MVPStack.Instance.Push(new Scene(SceneName.ResearchScene, model), StackBehaviour.None);
    }
    
    public static void ToEquipmentConvert(bool replaceAll = false) {
        if (replaceAll) {
            MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
        }
        var model = new EquipmentConvertSceneModel(Const.ProductType.Gear);
        MVPStack.Instance.Push(new Scene(SceneName.EquipmentConvertScene, model), StackBehaviour.None);
    }

    public static void ToGift() {
        MVPStack.Instance.Push(new Scene(SceneName.GiftScene) { Model = new GiftSceneModel() });
    }
    
    /// <summary>
    /// Gated on the "News" tutorial feature; while locked, only the unlock popup is shown.
    /// </summary>
    public static void ToNews() {
        if (TutorialFeatureDisabler.GetFeatureEnabled("News")) {
            MVPStack.Instance.Push(new Scene(SceneName.NewsListScene) {Model = new NewsListSceneModel()});
        } else {
            var popupModel = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_news_unlock"), BBLocalization.Get("popup_content_news_unlock"));
            MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true));
        }
    }

    public static void ToAchievement() {
        MVPStack.Instance.Push(new Scene(SceneName.AchievementListScene) { Model = new AchievementListModel() });
    }

    /// <summary>
    /// The redirect runs before the click is reported, and both happen only when the "Banner"
    /// feature is enabled; a locked feature shows the unlock popup and reports nothing.
    /// </summary>
    public static void BannerRedirect(ThriftMasterData.Banner banner) {
        if (TutorialFeatureDisabler.GetFeatureEnabled("Banner")) {
            RedirectParams redirectParams = new RedirectParams(banner);
            RedirectToScene(redirectParams);
            ReportBannerClicked(banner.Id);
        } else {
            var popupModel = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_banner_unlock"), BBLocalization.Get("popup_content_banner_unlock"));
            MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true));
        }
    }

    /// <summary>
    /// Sends the banner id under the key "bannerId" as a NAV/BANNER analytics event.
    /// </summary>
    private static void ReportBannerClicked(int id) {
        var analyticsDictionary = new Dictionary<string, object> { { "bannerId", id } };
        Reporting.ReportAnalytics("NAV", "BANNER", analyticsDictionary);
    }

    /// <summary>
    /// Starts the next battle from a finished one. Both states are deserialized again from the
    /// stored original JSON, so the new model gets fresh objects built from the battle's starting
    /// data, while round data and BattleNumber come from the previous model's current states.
    /// Energy is 0 and opening cutins are skipped, so no battle-start analytics are sent.
    /// </summary>
    public static IEnumerator ToPvpBattle(PvPSceneModel previousBattleModel) {


        PubnubBattleState battleState = JsonConvert.DeserializeObject<PubnubBattleState>(previousBattleModel.OriginalBattleStateJSON);
        PubnubGameState gameState = JsonConvert.DeserializeObject<PubnubGameState>(previousBattleModel.OriginalGameStateJSON);
        PvPSceneModel battleModel = new PvPSceneModel(
            previousBattleModel.pubnubTracker,
            battleState,
            gameState,
            previousBattleModel.PvpTier,
            previousBattleModel.PvpMatchupType,
            previousBattleModel.PvpBattleType,
            previousBattleModel.PvpRankType,
            previousBattleModel.CurrentEvent
        );

        // _ToPvpBattle increments this, so a previous BattleNumber of 2 makes the new battle
        // number 3.
        battleModel.BattleNumber = previousBattleModel.BattleNumber;

        battleModel.SetBattleRoundData(previousBattleModel.GameState.battle, previousBattleModel.BattleState.state.battleWinners);

        yield return WorkQueue.Instance.StartCoroutine(_ToPvpBattle(battleModel, 0, false));
    }

    /// <summary>
    /// Entry for a freshly matched battle; energy and playOpeningCutins are forwarded, and when
    /// playOpeningCutins is true the battle start is also reported.
    /// </summary>
    public static IEnumerator ToPvpBattle(PubnubTracker<PubnubBattleMessage> tracker, PubnubBattleState battleState, PubnubGameState gameState,
                                          int energy, int tier, Const.PvpMatchupType matchupType, Const.PvpBattleType battleType, Const.PvpRankType rankType, EventStatus.Event evt, bool playOpeningCutins) {
        PvPSceneModel battleModel = new PvPSceneModel(
            tracker,
            battleState,
            gameState,
            tier,
            matchupType,
            battleType,
            rankType,
            evt
        );
        
        yield return WorkQueue.Instance.StartCoroutine(_ToPvpBattle(battleModel, energy, playOpeningCutins));

    }

    /// <summary>
    /// Builds stats for one commander by id and opens its details at index 0 of a single-element
    /// array; the other two constructor arguments are fixed.
    /// </summary>
    public static void ToCollectionCommanderDetails(int commanderId) {
        IGamerCharacterStats commander = new CharacterStats(commanderId, 0, -1);

        var defaultModel = new VisitDetailSceneModel(new[] { commander }, 0);
        MVPStack.Instance.Push(new Scene(SceneName.CommanderDetailsScene, defaultModel), StackBehaviour.None);
    }

    /// <summary>
    /// Null params do nothing, and redirect types without a case here are ignored. For Scene,
    /// Destination is parsed case-insensitively into SceneName, and Enum.Parse throws when the text
    /// names no member and is not a number.
    /// </summary>
    public static void RedirectToScene(RedirectParams redirectParams) {
        if (redirectParams != null) {
            switch (redirectParams.RedirectType) {
                case Const.RedirectType.Scene:
                    SceneName sceneName = (SceneName)Enum.Parse(typeof(SceneName), redirectParams.Destination, true);

                    switch (sceneName) {
                        case SceneName.BundleDetailPopupScene:
                            // The bundle must exist in master data, otherwise only an error is
                            // logged; a found bundle opens the currency popup on its Bundle tab
                            // with that bundle id.
                            ShopBundle shopBundle = SuperNovaModelManager.Instance.Get<MasterData>().ShopBundle.TryGetValue(redirectParams.BundleId);
                            if (shopBundle == null) {
                                Log.Error("unable to find bundle related to shopItemId id: {0}", new object[] { redirectParams.BundleId });
                            } else {
                                CurrencyPopupManager.Show(null, null, CurrencyPopupModel.TabCategory.Bundle, redirectParams.BundleId);
                            }
                            break;

                        default:
                            // The cancel action handed on resets the stack to HomeScene with
                            // ReplaceAll; only the region and stage list routes use it, as the
                            // cancel action of the stage-in-progress popup.
                            ToScene(sceneName, redirectParams, delegate { MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll); });
                            break;
                    }
                    break;
                case Const.RedirectType.Url:
                    ToUrl(redirectParams.Destination);
                    break;
                case Const.RedirectType.FriendInvite:
                    SELLEVANController.OpenInvitationUI();
                    break;
            }
        }
    }

    // --------------------------------------------------
    // private methods for helping with redircting into scenes
    // --------------------------------------------------
    
    private static void ToScene(SceneName toScene, RedirectParams redirectParams, Action onSquadInCombatCancel = null) {
        // Dispatches a parsed SceneName to its dedicated route. The loop over Enum.GetValues
        // matches only declared members, so a numeric Destination that Enum.Parse accepted but
        // that names no member routes nowhere. Scenes without a dedicated case are pushed bare
        // with Replace.
        foreach (var value in Enum.GetValues(typeof(SceneName))) {
            if (toScene.Equals(value)) {
                SceneName sceneName = (SceneName)value;

                switch (sceneName) {
                    case SceneName.GachaScene:
                        ToGachaScene(redirectParams.GachaId);
                        break;
                    
                    case SceneName.EventProgressScene:
                        // Uses the defaults, so a missing event falls back to "SD" and the push
                        // uses StackBehaviour.None.
                        ToRegularEventProgress();
                        break;

                    case SceneName.GuildHomeScene:
                        ToGuildHomeScene(true);
                        break;
                    case SceneName.ResearchScene:
                        ToResearch(true);
                        break;
                    case SceneName.RosterSelectionScene:
                        ToRosterSelectionScene(true);
                        break;
                    case SceneName.GuidanceListScene:
                        ToGuidance(true);
                        break;
                    case SceneName.CommanderDetailsScene:
                        ToCollectionCommanderDetails(redirectParams.CharacterId);
                        break;
                    default:
                        switch (sceneName) {
                            case SceneName.RegionListScene:
                                ToRegionListScene(true, onSquadInCombatCancel);
                                break;
                            case SceneName.StageListScene:
                                // replaceAll stays false here, so the intermediate screens are
                                // added only when the current scene is HomeScene.
                                ToStageListScene(redirectParams.RegionId, onSquadInCombatCancel);
                                break;
                            case SceneName.TournamentEventProgressScene:
                                ToTournamentEventProgress();
                                break;
                            case SceneName.EquipmentRosterScene:
                                ToEquipmentRosterScene(true);
                                break;
                            case SceneName.SquadScene:
                                ToCommanderScene(true);
                                break;
                            case SceneName.EquipmentConvertScene:
                                ToEquipmentConvert(true);
                                break;
                            case SceneName.NewsScene:
                                ToNewsScene(redirectParams.newsId);
                                break;
                            default:
                                MVPStack.Instance.Push(new Scene(sceneName), StackBehaviour.Replace);
                                break;
                        }
                        break;
                }

                // Stops the scan after the single matching value.
                break;
            }
        }
    }

    public static void ToCharacterCollection(StackBehaviour behavior = StackBehaviour.None) {
        // The collection scene opens only after /character/collection responds, and behavior
        // applies to that push.
        BBRequest.Instance.Get<SupernovaResponseData<CharacterCollectionResponse>>("/character/collection", delegate(SupernovaResponseData<CharacterCollectionResponse> response) {
            // A null or failed response pushes nothing.
            if (response != null && response.Success) {
                CollectionModel collectionModel = new CollectionModel(response.Result);
                MVPStack.Instance.Push(new Scene(SceneName.CollectionScene, collectionModel), behavior);
            }
        });
    }

    /// <summary>
    /// Opens the collection scene limited to the given characters, with the featured ids, the news
    /// id and a fixed title key carried in the options.
    /// </summary>
    public static void ToCommandersInGachaCollection(THashSet<int> charactersList, THashSet<int> featured, int newsId, StackBehaviour behaviour = StackBehaviour.None) {
        GachaListCollectionModel.Options options = new GachaListCollectionModel.Options {
            SceneTitleKey = "ui_all_commanders_in_gacha_title",
            SceneNewsId = newsId,
            Featured = featured
        };
        MVPStack.Instance.Push(new Scene(SceneName.CollectionScene, new GachaListCollectionModel(charactersList, options)), behaviour);
    }

    public static void ReturnToHomeScene() {
        MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll);
    }
    
    /// <summary>
    /// The day comes from the gamer's DailyBonuses entry keyed by the campaign id as a decimal
    /// string; for example, campaignId 12 looks up "12", and a missing entry leaves day at 0.
    /// </summary>
    public static void ShowLoginBonusPopup(GamerRefreshResponse.DailyBonusDesc.ClaimGift[] claimGifts, int campaignId, Action<RewardParam[]> onPopupClose) {
        int day = 0;
        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        Gamer.DailyBonus bonus;
        if (gamer.DailyBonuses.TryGetValue(campaignId.ToString(), out bonus)) {
            day = bonus.Day;
        }
        
        LoginBonusPopupModel model = new LoginBonusPopupModel(claimGifts, campaignId, day, onPopupClose);
        MVPStack.Instance.Push(new Popup(model, model.scene, true));
    }
    
    /// <summary>
    /// Shared battle start: initializes the model from its battle state, picks a background and
    /// increments BattleNumber, then plays cutins, reports and swaps in BattleScene only if
    /// BattleInitialized returns true. When that check fails nothing is pushed, but the background
    /// and BattleNumber changes stay on the model.
    /// </summary>
    private static IEnumerator _ToPvpBattle(PvPSceneModel pvpSceneModel, int energy, bool playOpeningCutins) {
        Log.Info("SceneRouter: ToPvpBattle");

        pvpSceneModel.InitPvpBattle(pvpSceneModel.BattleState);

        string matchId = pvpSceneModel.GameState.id;

        // The same match id always maps to the same background. The last four characters of the
        // hash string, parsed as hex, give a value from 0 to 65535; for example, a suffix "00ff"
        // is 255, and with 4 background ids 255 % 4 selects index 3. The background list must not
        // be empty.
        string matchMd5 = BBUtils.CalculateMD5Hash(matchId);
        string hexId = matchMd5.Substring(matchMd5.Length - 4);
        int hashValue = int.Parse(hexId, System.Globalization.NumberStyles.HexNumber);

        var allBackgrounds = BBUtils.GetAllBattleBackgroundIds();
        int index = hashValue % allBackgrounds.Count;

        pvpSceneModel.backgroundId = allBackgrounds[index].ToString();

        pvpSceneModel.BattleNumber++;

        if (pvpSceneModel.BattleInitialized()) {
            if (playOpeningCutins) {
                // Waits for the PvP transition coroutine, then reads leaders, leagues, names and
                // win streaks for the opponent-found cutin; each leader is the character in slot 0
                // of its team.
                yield return WorkQueue.Instance.StartCoroutine(PvPController.ToPVPCoroutine(true));

                Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();

                int playerLeader = pvpSceneModel.GetBattleCharacterAt(Const.Team.Player, 0).characterId;
                int opponentLeader = pvpSceneModel.GetBattleCharacterAt(Const.Team.Enemy, 0).characterId;

                int playerLeague = pvpSceneModel.GetPvpLeagueId(Const.Team.Player, pvpSceneModel.PvpRankType);
                int opponentLeague = pvpSceneModel.GetPvpLeagueId(Const.Team.Enemy, pvpSceneModel.PvpRankType);

                string playerName = gamer.Nickname;
                string opponentName = pvpSceneModel.GetOpponentNickname();
                
                int playerWinStreak = pvpSceneModel.GetPvpWinStreak(Const.Team.Player);
                int opponentWinStreak = pvpSceneModel.GetPvpWinStreak(Const.Team.Enemy);

                yield return WorkQueue.Instance.StartCoroutine(EventCutinManager.ShowPvpOpponentFoundCutin(playerLeader, opponentLeader, playerLeague, opponentLeague, playerName, opponentName, playerWinStreak, opponentWinStreak, pvpSceneModel.BattleState.isLivePlayer()));
            }

            // Modals are hidden before the battle scene is pushed, also when no cutins were
            // played.
            MVPStack.Instance.HideModals();
            
            if (playOpeningCutins) {
                ReportBattleStart(matchId, energy, pvpSceneModel.GetTeamName(Const.Team.Player), pvpSceneModel.GetTeamName(Const.Team.Enemy), pvpSceneModel.BattleState.isFirstAttacker(), pvpSceneModel.BattleState.isLivePlayer(), pvpSceneModel.PvpMatchupType, pvpSceneModel.PvpBattleType);
            }

            // A PvpMatchingScene on top is popped first, so the Replace push below acts on the
            // scene beneath it.
            if (MVPStack.Instance.CurrentScene == SceneName.PvpMatchingScene) {
                Reporting.ReportBreadcrumb("SceneRouter: _ToPvpBattle: MVPStack POP PvpMatchingScene");
                MVPStack.Instance.Pop();
            }

            var scene = new Scene(SceneName.BattleScene, new BattleSceneModel(pvpSceneModel));
            Reporting.ReportBreadcrumb("SceneRouter: _ToPvpBattle: MVPStack PUSH BattleScene");
            MVPStack.Instance.Push(scene, StackBehaviour.Replace);
        }

        yield return null;
    }

    /// <summary>
    /// An id missing from master data logs an error and pushes nothing. For unread news the
    /// mark-read POST is attached as the scene's onLoadCompleteCb; read news gets no callback.
    /// </summary>
    private static void ToNewsScene(int newsId) {
        var masterData = SuperNovaModelManager.Instance.Get<MasterData>(); 
        var news = masterData.News.TryGetValue(newsId);
        if (news == null) {
            Log.Error("Unable to go to NewsScene with id [{0}] because it doesn't exists in DM", newsId);
            return;
        }

        AssetBundleScene assetBundleScene = new AssetBundleScene(news.ScenePath);

        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        if (!gamer.IsNewsRead(newsId)) {
            assetBundleScene.onLoadCompleteCb = () => {
                NewsReadRequest request = new NewsReadRequest(newsId);
                BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>("/news/markread", request);
            };
        }
        
        MVPStack.Instance.Push(assetBundleScene, StackBehaviour.None);
    }
    
    /// <summary>
    /// botId is null for a live opponent and otherwise repeats player2. energy and isLivePlayer
    /// stay typed values while the other flags and enums are stringified, and tournament matches
    /// get extra fields added to the dictionary before it is sent.
    /// </summary>
    private static void ReportBattleStart(string matchId, int energy, string playerId1, string playerId2, bool isFirstAttacker, bool isLivePlayer, Const.PvpMatchupType pvpMatchupType, Const.PvpBattleType pvpBattleType) {
        var isTournament = pvpMatchupType == Const.PvpMatchupType.Tournament;

        var analyticsDictionary = new Dictionary<string, object> {
            { "energy", energy },
            { "pvpInstanceId", matchId },
            { "player1", playerId1 },			// The unique ID of first player playing the match
            { "player2", playerId2 },			// The unique ID of second player playing the match
            { "botId", isLivePlayer ? null : playerId2 }, // The unique ID of bot playing the match
            { "isLivePlayer", isLivePlayer },	// Boolean if the opponent was a bot or a real player
            { "firstAttacker", isFirstAttacker.ToString() },
            { "type", pvpMatchupType.ToString() },
            { "battleType", pvpBattleType.ToString() },
            { "isTournament", isTournament.ToString() }
        };

        if (isTournament) {
            TournamentWrapper.TournamentManager.AddTournamentAnalyticsBattleData(analyticsDictionary);
        }

        Reporting.ReportAnalytics("PVP", "PVPBATTLESTART", analyticsDictionary);
    }
    
    /// <summary>
    /// The popup's callback is GoToNextSceneAfterDefeatPopUp, so the DefeatInfo it returns decides
    /// where the gamer goes next.
    /// </summary>
    public static void ShowDefeatPopUpAfterPvp()
    {
        StrengthenSquadPopupModel strengthenSquadPopupModel = new StrengthenSquadPopupModel(Const.DefeatType.Pvp, GoToNextSceneAfterDefeatPopUp);
        MVPStack.Instance.Push(new Popup(strengthenSquadPopupModel, strengthenSquadPopupModel.scene, true));
    }

    /// <summary>
    /// A null DefeatInfo leaves the stack as is; otherwise DestinationType is cast straight to
    /// RedirectType and routed like a banner through RedirectToScene.
    /// </summary>
    private static void GoToNextSceneAfterDefeatPopUp(ThriftMasterData.DefeatInfo defeatInfo)
    {
        if (defeatInfo == null) {
            return;
        }

        RedirectParams redirectParams = new RedirectParams((Const.RedirectType)defeatInfo.DestinationType, defeatInfo.Destination);
        RedirectToScene(redirectParams);
    }

    /// <summary>
    /// Accepting the encounter first checks the current raid event; if it has ended, the end popup
    /// is shown instead of the pre-battle scene, which otherwise opens with fromStageComplete true.
    /// ignoreAction goes to the popup model untouched.
    /// </summary>
    public static void ToRaidBossFound(RaidBossInstance rbInstance, int stageId, Action ignoreAction) {
        var model = new RaidBossFoundPopupModel(rbInstance, () => {
            if (!HandlingRaidBossEventEnd(EventStatus.GetCurrentRaidEvent())) {
                ToRaidBossPreBattle(rbInstance, true);
            }
        }, ignoreAction);
        
        MVPStack.Instance.Push(new Popup(model, model.scene, true), StackBehaviour.None);
        // Hack: Set the stage that started the RB encounter. This fixes reporting issues for repeating stages.
        Reporting.RaidBossFoundStageId = stageId;
        Reporting.ReportRaidBossEncounter(rbInstance);
    }
    
    public static void ToRaidBossPreBattle(RaidBossInstance rbInstance, bool fromStageComplete = false) {
        MVPStack.Instance.Push(new Scene(SceneName.RaidBossPreBattleScene, new RaidBossPreBattleModel(rbInstance, fromStageComplete)), StackBehaviour.None);
    }

    public static void ToRaidBossDetail(RaidBossInstance rbInstance) {
        var model = new RaidBossDetailPopupModel(rbInstance);
        MVPStack.Instance.Push(new Popup(model, model.scene, true), StackBehaviour.None);
    }

    /// <summary>
    /// cb runs only when a response is also supplied: after the popup hides, it runs directly if
    /// response.cutins is empty, otherwise after ShowRewardCutins. With a null response or a null
    /// cb the popup gets no hidden callback, so a cb passed without a response never runs.
    /// </summary>
    public static void ToRaidBossRewards(RaidBossInstance rbInstance, RaidBossClaimResponse response = null, Action cb = null) {
        Action onPopupHidden = null;
        
        // Note: callback is chained within function, if response is null then no cutins should be played
        // this also means that if you intend to play cutins using this function you must supply a valid response
        if (response != null && cb != null) {
            onPopupHidden = () => {
                if (response.cutins.Length == 0) {
                    cb();
                } else {
                    WorkQueue.Instance.StartCoroutine(EventCutinManager.ShowRewardCutins(response.cutins, cb));   
                }
            };
        }
        
        var model = new RaidBossRewardsPopupModel(rbInstance, response, onPopupHidden);
        MVPStack.Instance.Push(new Popup(model, model.scene, true), StackBehaviour.None);
    }

    /// <summary>
    /// Returns true when the event is null or no longer live, after trying to show the end popup; a
    /// false result lets the caller continue into the raid.
    /// </summary>
    public static bool HandlingRaidBossEventEnd(EventStatus.Event evt) {
        if (evt == null || !evt.IsLive) {
            ShowRaidBossEventEndPopup();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pushes nothing while HomeScene is current. The English texts are fallbacks passed to
    /// BBLocalization.Get, and OK goes through ReturnToHomeScene, which resets the stack to
    /// HomeScene with ReplaceAll.
    /// </summary>
    public static void ShowRaidBossEventEndPopup() {
        // this popup makes no sense to be shown on top of home screen.
        if (MVPStack.Instance.CurrentScene == SceneName.HomeScene) {
            return;
        }

        string title = "";
        title = BBLocalization.Get("raidboss_event_unavailable_title", "Event End");
        string description = ""; 
        description = BBLocalization.Get("raidboss_event_unavailable_content", "The event has ended. Returning home.");
        
        var model = StandardPopupDataModel.Ok(title, description, ReturnToHomeScene);
        MVPStack.Instance.Push(new Popup(model, model.scene, true), StackBehaviour.None);
    }
}
