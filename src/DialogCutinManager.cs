using System;
using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;

/// <summary>
/// Story dialog: a cut-in sequence is every Cutin row of one CutinId, in Id order; a cut-in stage
/// event shows its sequence in the dialog popup and calls back when the dialog ends.
/// </summary>
public static class DialogCutinManager
{
    public static Cutin[] GetCutins(int cutinId)
    {
        var table = SuperNovaModelManager.Instance.Get<MasterData>().Cutin;
        if (table == null) {
            return new Cutin[0];
        }
        return table.Values.Where(c => c.CutinId == cutinId).OrderBy(c => c.Id).ToArray();
    }

    /// <summary>
    /// A sequence with no rows ends at once, so the event chain never waits on a dialog that is
    /// not shown.
    /// </summary>
    public static void HandleCutinEvent(StageEvent stageEvent, LinkedList<StageEvent> eventQueue, Action endCallback)
    {
        Cutin[] cutins = GetCutins(stageEvent.GetContents<StageEvent.CutinEvent>().CutinId);
        if (cutins.Length == 0) {
            if (endCallback != null) {
                endCallback();
            }
            return;
        }

        var model = new DialogCutinPopupDataModel(cutins, eventQueue, endCallback);
        Singleton<MVPStack>.Instance.Push(new Popup(model, model.scene));
    }
}
