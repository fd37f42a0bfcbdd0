/*
 * Static navigation helpers for the region list, stage list and event screens, built on the view
 * stack. The region and stage list entry points refuse to navigate while the gamer is in a stage
 * and show a popup instead. GotoStageList chooses among an event-unlock prompt, the stage list, or
 * a fallback to the region list in event mode, and MoveToStage also stacks the event progress
 * screen when arriving from home.
 */
using System.Diagnostics;
using BridaFen;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using BridaFen.UIStack;

public static partial class RegionListHelper
{
    public static bool IsEventSDExist
    {
        get
        {
            EventStatus eventStatus = ModelManager.Instance.Get<EventStatus>();
            // True only when an EventStatus model exists and reports the "SD" event type as
            // available.
            return eventStatus != null && eventStatus.IsEventTypeAvailable ("SD");
        }
    }

    public static void GotoRegionList (bool gotoEvents)
    {
        if (ModelManager.Instance.Get<Gamer>().IsInStage) {
            SceneRouter.ShowStageInProgressPopup ();
            return;
        }

        RegionListSceneModel model;

        model = new RegionListSceneModel();

        // Normal is the default; the events view is used only when requested and an SD event
        // exists, otherwise an error is traced and the normal list still opens.
        model.State = RegionListSceneModel.RegionListState.Normal;

        if (gotoEvents)
        {
            if (IsEventSDExist)
            {
                model.State = RegionListSceneModel.RegionListState.Events;
            }
            else
            {
                Trace.TraceError("Event RegionListScene requested, but no events are active");
            }
        }

        UIViewStack.Instance.Push (new UISceneController (Scene.RegionListScene) { Model = model }, StackBehaviour.Replace);
    }

    public static void GotoStageList (int regionId, int difficulty = 1)
    {
        if (ModelManager.Instance.Get<Gamer>().IsInStage) {
            SceneRouter.ShowStageInProgressPopup ();
            return;
        }

        bool eventRegion = EventStatus.IsEventRegion(regionId);

        // Event regions for gamers without event access get the unlock prompt; a positive id that
        // is a normal region or an available event region opens its stages; anything else, such as
        // id 0, falls back to the event region list.
        if (eventRegion && !EventStatus.IsEventsEnabledForGamer) {
            ShowEventLockedPopupYesNo();
        }
        else if (regionId > 0 && (!eventRegion || EventStatus.IsEventRegionAvailable (regionId))) {
            MoveToStage(regionId, difficulty);
        } else {
            GotoRegionList (true);
        }
    }

    private static void MoveToStage (int regionId, int difficulty)
    {
        // Read before the push, since pushing the stage list changes the current scene.
        Scene lastScene = UIViewStack.Instance.CurrentScene;
        StageListSceneController.StageListSceneModel stageListModel = new StageListSceneController.StageListSceneModel {
            RegionId = regionId
        };
        UIViewStack.Instance.Push (new UISceneController (Scene.StageListScene) { Model = stageListModel }, StackBehaviour.None);

        if (lastScene == Scene.HomeScene)
        {
            RegionListSceneModel.RegionListState regionState = (EventStatus.IsEventRegion (regionId)) ? RegionListSceneModel.RegionListState.Events : RegionListSceneModel.RegionListState.Normal;

            EventStatus.Event liveEvent = EventStatus.GetLiveEventForRegion (regionId);
            // The progress screen goes on top of the stage list only when coming from home and the
            // region's live event asks for it.
            if (liveEvent != null && liveEvent.ShouldShowEventProgress) {
                UIViewStack.Instance.Push (new UISceneController (Scene.EventProgressScene, new EventProgressModel (liveEvent.Id)), StackBehaviour.History);
            }
        }
    }

    public static void ShowStageInProgressPopup ()
    {
        var popup = StandardPopupDataModel.CancelOk (Localization.instance.Get ("popup_title_stage_in_progress"), Localization.instance.Get ("popup_content_stage_in_progress"), () =>
        {
            GamerCurrentStage gamerCurrentStage = ModelManager.Instance.Get<GamerCurrentStage>();
            // Confirming re-checks the stage state, so if the stage ended while the popup was
            // open, confirming does nothing.
            if (gamerCurrentStage.IsActive)
            {
                UIViewStack.Instance.Push (new UISceneController (Scene.StageScene), StackBehaviour.Replace);
            }
        });
        UIViewStack.Instance.Push (new UIPopupSceneController (popup), StackBehaviour.None);
    }

    public static void ShowEventLockedPopupYesNo ()
    {
        // Answering yes opens the normal region list.
        var popup = StandardPopupDataModel.NoYes(Localization.instance.Get ("popup_title_event_unlock"), Localization.instance.Get ("popup_content_event_unlock"),
                                                 () => GotoRegionList (false));

        UIViewStack.Instance.Push (new UIPopupSceneController (popup), StackBehaviour.None);
    }

    public static void ShowEventLockedPopupOk ()
    {
        // Same texts as the yes/no prompt, with no follow-up action.
        var popup = StandardPopupDataModel.Ok(Localization.instance.Get ("popup_title_event_unlock"), Localization.instance.Get ("popup_content_event_unlock"));

        UIViewStack.Instance.Push (new UIPopupSceneController (popup), StackBehaviour.None);
    }
}
