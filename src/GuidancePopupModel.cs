/*
 * Holds a guidance popup's template ids, an index into them and an optional close callback.
 * ShowNextGuidance advances only when a next-page listener is set: with ids ["a","b"], the first
 * call moves to "b", fires the listener and returns true, and the second runs OnClose and returns
 * false.
 */
using System;
using BridaFen.MVP;

public class GuidancePopupModel : PopupModel
{
    public string[] TemplateIds { get; private set; }
    public Action OnClose { get; private set; }
    private int currentIndex;
    private event Action onNext;

    public GuidancePopupModel (string templateId, Action onClose = null)
    {
        scene = SceneName.GuidancePopupScene;
        TemplateIds = new string[]{ templateId };
        OnClose = onClose;
    }

    public GuidancePopupModel (string[] templateIds, Action onClose = null)
    {
        scene = SceneName.GuidancePopupScene;
        TemplateIds = templateIds;
        OnClose = onClose;
    }

    public string TemplateId
    {
        // Null when the ids array is null or the index has passed its end.
        get
        {
            if (TemplateIds != null && currentIndex < TemplateIds.Length)
            {
                return TemplateIds[currentIndex];
            }
            return null;
        }
    }

    public void SubscribeToOnNext(Action onNext)
    {
        // Assignment, so a later subscriber replaces the earlier one.
        this.onNext = onNext;
    }

    public bool ShowNextGuidance()
    {
        if (onNext != null)
        {
            currentIndex++;
            if (currentIndex < TemplateIds.Length)
            {
                onNext();
                return true;
            }
        }
        if (OnClose != null)
        {
            OnClose();
        }

        return false;
    }
}
