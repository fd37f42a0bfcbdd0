/*
 * Completes the current stage with the server and then picks which scenes to show. CompleteStage
 * records the stage id as the LastStageCompleted model and posts to /stage/complete. In the
 * response callback it shows a strengthen popup or the persuade scene, or hands off to
 * GoToNextScene. GoToNextScene detours through a raid boss scene when the response has one, then
 * opens the stage details or stage list flow. Both flows read the private LastStageCompleted
 * property.
 */
using System.Collections.Generic;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using System;
using ThriftMasterData;
using BridaFen.Common;

public static class StageCompleteRedirect
{
    /// <summary>
    /// Values the callback needs are read into locals before the request is sent. When
    /// tryShowStrengthenPopup is true the persuade scene is never shown; goToStageDetails picks the
    /// stage details flow over the stage list flow.
    /// </summary>
    public static void CompleteStage(bool tryShowStrengthenPopup, bool goToStageDetails = false, Const.DefeatType defeatType = Const.DefeatType.None)
    {
        var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
        var difficulty = gamerCurrentStage.Difficulty;
        var altModeId = gamerCurrentStage.AltModeId;
        var stageId = gamerCurrentStage.StageId;
        EventStatus.Event evt = null;
        var charIds = new List<int>();
        GamerProgress gamerProgress = SuperNovaModelManager.Instance.Get<GamerProgress>();
        string stageToId = stageId.ToString();
        // True when the stage was not yet marked Cleared before this completion, so it flags a
        // first clear.
        bool isFirstClear = gamerProgress.GetStageStatusType(stageToId) != GamerProgress.StatusType.Cleared;

        EventStatus eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
        // Character ids are collected only for a live event with HasPermanence; for any other
        // event stage evt is reset to null, so the callback skips the permanence report.
        if (eventStatus != null && eventStatus.IsEventStage(stageId))
        {
            evt = eventStatus.GetLiveEventForStage(stageId);
            if (evt != null && evt.HasPermanence)
            {
                // Gathers every character of every player unit so the callback can pick out which
                // of them the event marks as dead.
                foreach (var unit in gamerCurrentStage.GetUnits(Const.Team.Player))
                    foreach (var chara in unit.Characters.Values)
                        charIds.Add(chara.CharId);
            }
            else
            {
                evt = null;
            }
        }

        // Set before posting so GoToNextScene and the scene flows below, which read
        // LastStageCompleted, see this stage rather than the gamer's highest stage.
        SuperNovaModelManager.Instance.Set<LastStageCompleted>(new LastStageCompleted { Id = stageId });
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<CompleteResponse>>("/stage/complete", null, (response) =>
        {
            if (evt != null)
            {
                // Example: charIds {3, 7, 9} with only 7 dead in the event gives deadCharIds {7},
                // which is reported with the first-clear flag captured before the request.
                var deadCharIds = charIds.FindAll(c => evt.IsCharacterDead(c));
                Reporting.ReportPermanenceStageEnd(evt.Id, stageId, deadCharIds.ToArray(), isFirstClear);
            }

            if (tryShowStrengthenPopup)
            {
                // With the popup enabled, navigation waits for the popup callback: a null
                // defeatInfo continues to the next scene, otherwise its DestinationType and
                // Destination become a scene redirect.
                if (BBPrefs.DefeatPopupEnabled)
                {
                    var model = new StrengthenSquadPopupModel(defeatType, (defeatInfo) =>
                    {
                        if(defeatInfo == null){
                            GoToNextScene(response.Result.RaidBoss, goToStageDetails, difficulty);
                        }else{
                            var redirectParams = new RedirectParams((Const.RedirectType)defeatInfo.DestinationType, defeatInfo.Destination);
                            SceneRouter.RedirectToScene(redirectParams);
                        }
                    });
                    Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene), BridaFen.MVP.StackBehaviour.None);                      
                }else{
                    GoToNextScene(response.Result.RaidBoss, goToStageDetails, difficulty);
                }
            }
            else if (response.Result.Characters.Length > 0)
            {
                // Reached only when no strengthen popup was requested and the response lists
                // characters; the persuade scene receives the full result, the difficulty and the
                // alt mode id.
                var sceneModel = new PersuadeSceneModel(response.Result, difficulty, altModeId);
                Singleton<MVPStack>.Instance.Push(new Scene(SceneName.PersuadeScene, sceneModel), StackBehaviour.Replace);
            }
            else
            {
                GoToNextScene(response.Result.RaidBoss, goToStageDetails, difficulty);
            }
        });
    }

    /// <summary>
    /// A raid boss in the response is shown first; its completion callback calls this method again
    /// with null, so the second pass goes to stage details or the stage list with the same flags.
    /// </summary>
    static void GoToNextScene(RaidBossInstance rbInstance, bool goToStageDetails, int difficulty) {
      if(rbInstance != null){
          var LastStageCompleted = SuperNovaModelManager.Instance.Get<LastStageCompleted>();
          SceneRouter.ToRaidBossFound(rbInstance, LastStageCompleted.Id, () => {
          	GoToNextScene(null, goToStageDetails, difficulty);
          });
      }else{
          if(goToStageDetails){
              GoToStageDetailsScene(difficulty);
          }else{
              GotoStageListScene();
          }
      }
    }

    /// <summary>
    /// Chooses a destination from the last completed stage in three cases: an event stage whose
    /// "SD" event type is available to the gamer, a stage whose WorldId is not 1, and otherwise the
    /// next stage by id.
    /// </summary>
    public static void GotoStageListScene()
    {
        var eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
        if (eventStatus != null && eventStatus.IsEventStage(LastStageCompleted)
            && eventStatus.IsEventTypeAvailableForGamer("SD", true))
        {
            var evt = eventStatus.GetLiveEventForStage(LastStageCompleted);
            if (evt != null)
            {
                var state = RegionListSceneModel.RegionListState.Events;
                // The region list goes in with History, DontPop and ReplaceAll as the base of a
                // fresh stack; the optional event progress scene and the stage list for the
                // completed stage's region go on top of it.
                Singleton<MVPStack>.Instance.Push(
                    new Scene(SceneName.RegionListScene, new RegionListSceneModel { State = state }),
                    StackBehaviour.History | StackBehaviour.DontPop | StackBehaviour.ReplaceAll
                );

                if (evt.ShouldShowEventProgress)
                {
                    Singleton<MVPStack>.Instance.Push(new Scene(SceneName.EventProgressScene, new EventProgressModel(evt.Id)), BridaFen.MVP.StackBehaviour.History);
                }

                var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
                var currentRegionId = masterData.Stage[LastStageCompleted].RegionId;
                var scene = new Scene(SceneName.StageListScene);
                scene.Model = new StageListSceneController.StageListSceneModel { RegionId = currentRegionId };
                Singleton<MVPStack>.Instance.Push(scene);
            }
            else
            {
                // With no live event for the stage, only the event region list is shown, replacing
                // the whole stack.
                Singleton<MVPStack>.Instance.Push(
                    new Scene(SceneName.RegionListScene) { Model = new RegionListSceneModel { State = RegionListSceneModel.RegionListState.Events } },
                    StackBehaviour.ReplaceAll
                );
            }
        }
        else if (SuperNovaModelManager.Instance.Get<MasterData>().Stage[LastStageCompleted].WorldId != 1)
        {
            Singleton<MVPStack>.Instance.Push(
                new Scene(SceneName.RegionListScene) { Model = new RegionListSceneModel { State = RegionListSceneModel.RegionListState.Normal } },
                StackBehaviour.ReplaceAll
            );
        }
        else
        {
            var model = SuperNovaModelManager.Instance.Get<MasterData>();
            var lastStageCompletedRegion = model.Stage[LastStageCompleted];

            ThriftMasterData.Stage nextStage;
            // err is true when the next id exists. Example: last completed 12 looks up 13; a
            // missing 13 leads to the home scene, a 13 in another region to the region list,
            // otherwise to the stage list for 13's region.
            var err = model.Stage.TryGetValue(LastStageCompleted + 1, out nextStage);
            
            if (err == false)
            {
                Log.Info("StageCompleteRedirect: Going to home scene because "+(LastStageCompleted + 1)+" doesn't exist");
                Singleton<MVPStack>.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll);
            }
            else if (lastStageCompletedRegion.RegionId != nextStage.RegionId)
            {
                Log.Info("StageCompleteRedirect: Going to region list scene");
                Singleton<MVPStack>.Instance.Push(new Scene(SceneName.RegionListScene) { Model = new RegionListSceneModel { State = RegionListSceneModel.RegionListState.Normal } }, StackBehaviour.ReplaceAll);
            }
            else
            {
                Log.Info("StageCompleteRedirect: Going to stage list scene");
                // push 2 screens so back button works properly
                Singleton<MVPStack>.Instance.Push(
                    new Scene(SceneName.RegionListScene, new RegionListSceneModel { State = RegionListSceneModel.RegionListState.Normal }),
                    StackBehaviour.History | StackBehaviour.DontPop | StackBehaviour.ReplaceAll
                );
                Singleton<MVPStack>.Instance.Push(
                    new Scene(SceneName.StageListScene, new StageListSceneController.StageListSceneModel { RegionId = nextStage.RegionId }),
                    StackBehaviour.None
                );
            }
        }
    }

    /// <summary>
    /// Builds a stack ending on the details of the last completed stage at the given difficulty.
    /// The base is the home scene plus event progress when the event shows progress, otherwise a
    /// region list in event or normal state. The stage's region stage list and the details scene go
    /// on top.
    /// </summary>
    public static void GoToStageDetailsScene(int difficulty)
    {
        var stageId = LastStageCompleted;
        EventStatus.Event ev = null;
        var stage = SuperNovaModelManager.Instance.Get<MasterData>().Stage[stageId];
        var eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
        // ev stays null unless the stage is an event stage, the "SD" type is available and a live
        // event exists; a null ev selects the normal region list state below.
        if (eventStatus != null && eventStatus.IsEventStage(stageId)
            && eventStatus.IsEventTypeAvailableForGamer("SD", true))
        {
            ev = eventStatus.GetLiveEventForStage(stageId);
        }
        
        if (ev != null && ev.ShouldShowEventProgress)
        {
            Singleton<MVPStack>.Instance.Push(
                new Scene(SceneName.HomeScene),
                StackBehaviour.History | StackBehaviour.DontPop | StackBehaviour.ReplaceAll
            );
            Singleton<MVPStack>.Instance.Push(
                new Scene(SceneName.EventProgressScene) { Model = new EventProgressModel(ev.Id) },
                StackBehaviour.History
            );
        }
        else
        {
            var state = ev == null ? RegionListSceneModel.RegionListState.Normal : RegionListSceneModel.RegionListState.Events;
            Singleton<MVPStack>.Instance.Push(
                new Scene(SceneName.RegionListScene, new RegionListSceneModel { State = state }),
                StackBehaviour.History | StackBehaviour.DontPop | StackBehaviour.ReplaceAll
            );
        }
        Singleton<MVPStack>.Instance.Push(
            new Scene(SceneName.StageListScene, new StageListSceneController.StageListSceneModel { RegionId = stage.RegionId }),
            BridaFen.MVP.StackBehaviour.History
        );
        Singleton<MVPStack>.Instance.Push(
              new Scene(SceneName.StageDetailsScene, new StageDetailSceneModel(stageId, difficulty)),
              BridaFen.MVP.StackBehaviour.None
        );
    }

    /// <summary>
    /// Returns the id set by CompleteStage when that model exists, otherwise the gamer's
    /// HighestStage, so the flows still have a stage id when no LastStageCompleted model has been
    /// set.
    /// </summary>
    private static int LastStageCompleted
    {
        get
        {
            var LastStageCompleted = SuperNovaModelManager.Instance.Get<LastStageCompleted>();
            return LastStageCompleted != null ? LastStageCompleted.Id : SuperNovaModelManager.Instance.Get<Gamer>().HighestStage;
        }
    }
}
