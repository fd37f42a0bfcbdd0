/*
 * Opens the event progress scene for one event in the current event status. A positive id selects
 * that event; otherwise the first event in list order that qualifies is used. An event qualifies
 * only if it is live and flagged to show progress, and the scene is then pushed with a model
 * holding its id. With no status or no qualifying event, an error is logged and nothing opens.
 */
using System;
using System.Diagnostics;
using BridaFen.UIStack;
using BridaFen.Supernova.Client;

public static class EventProgressHelper
{
    public static void GotoEventProgressScene(int eventId = 0)
    {
        var status = ModelManager.Instance.Get<EventStatus>();
        if (status != null)
        {
            if (eventId > 0)
            {
                // With a positive id only that event is tried, with no fallback to other events.
                var evt = Array.Find(status.Events, e => e.Id == eventId);
                if (evt != null && GotoEventProgressScene(evt))
                {
                    return;
                }
            }
            else
            {
                foreach (var evt in status.Events)
                {
                    if (GotoEventProgressScene(evt))
                    {
                        return;
                    }           
                }
            }
        }
        Trace.TraceError("EventProgressHelper: Requested to go to EventProgressScene, but no live MainEvent exists");
    }

    private static bool GotoEventProgressScene(EventStatus.Event evt)
    {
        if (evt.IsLive && evt.ShouldShowEventProgress)
        {
            var stack = Singleton<UIViewStack>.Instance;
            var eps = new UISceneController(Scene.EventProgressScene, null);
            eps.Model = new EventProgressModel(evt.Id);
            stack.Push(eps, StackBehaviour.None, null);
            Trace.TraceInformation("EventProgressHelper: Navigating to EventProgressScene with EventId {0}", evt.Id);
            return true;
        }

        return false;
    }
}
