/*
 * Reads help guidance entries from master data and sorts them by Id in ascending order.
 */
using System.Collections.Generic;
using ThriftMasterData;
using BridaFen.Common;

public class GuidanceListModel
{
    public List<HelpGuidance> HelpList { get; private set; }

    public GuidanceListModel()
    {
        var helpGuidances = SuperNovaModelManager.Instance.Get<MasterData>().HelpGuidance;
        // The sort runs in place on the list returned by master data.
        helpGuidances.Sort((HelpGuidance a, HelpGuidance b) => a.Id.CompareTo(b.Id));

        this.HelpList = helpGuidances;
    }
}
