/*
 * Self-destroying cut-in that shows one message. When flagged, the message is looked up as a
 * localization key, with the key itself passed as the fallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleMessageCutinHandler : CutinHandler<SimpleMessageParam>
{
    [SerializeField]
    private Text textToSet;

    protected override bool AutoDestroy
    {
        get
        {
            return true;
        }
    }

    protected override void OnParamSet()
    {
        textToSet.text = cutinParam.IsLocalizedKey ? BBLocalization.Get(cutinParam.Message, cutinParam.Message) : cutinParam.Message;
    }
}
