/*
 * Self-destroying stage event cut-in that can show a character and a title, and adds the
 * parameter's callback to completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageEventCutinHandler : CutinHandler<StageEventParam>
{
    [SerializeField]
    private CharacterProxy characterProxy;

    [SerializeField]
    private Text title;

    [SerializeField]
    private Text titleShadow;

    protected override bool AutoDestroy
    {
        get
        {
            return true;
        }
    }

    protected override void OnParamSet()
    {
        // Each part is skipped when its value is unset (character id 0 or less, empty title) or
        // its view is not assigned.
        if (cutinParam.charId > 0 && characterProxy != null)
        {
            characterProxy.CharacterId = cutinParam.charId;
        }

        if (!string.IsNullOrEmpty(cutinParam.title) && title != null)
        {
            title.text = cutinParam.title;
            if (titleShadow != null)
            {
                titleShadow.text = cutinParam.title;
            }
        }

        // Added with += rather than assigned, so completion handlers attached elsewhere still run.
        onComplete += cutinParam.callback;
    }
}
