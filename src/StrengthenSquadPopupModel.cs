/*
 * Picks the defeat infos to suggest. It keeps the master data entries tagged with the popup's
 * defeat type, runs Shuffle on them, and returns at most the requested number.
 */
using System;
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;

public class StrengthenSquadPopupModel : PopupModel
{
    public StrengthenSquadPopupModel(Const.DefeatType defeatType, Action<DefeatInfo> OnNext)
    {
        scene = SceneName.StrengthenSquadPopupScene;
        this.OnNext = OnNext;
        this.defeatType = defeatType;
    }

    public Action<DefeatInfo> OnNext { get; private set; }
    public Const.DefeatType defeatType { get; private set; }

    public List<DefeatInfo> GetDefeatInfoList(int amount)
    {
        List<DefeatInfo> result = new List<DefeatInfo>();

        var defeatInfosData = SuperNovaModelManager.Instance.Get<MasterData>().DefeatInfo;
        // Missing or empty master data gives an empty list.
        if (defeatInfosData == null || defeatInfosData.Count == 0)
        {
            return result;
        }

        foreach (var defeatInfo in defeatInfosData.Values)
        {
            // Find returns the matching value or 0, so an entry is kept only when it lists the
            // defeat type and that type is above 0.
            if (defeatInfo.DefeatTypes.Find(i => { return i == (int)defeatType; }) > 0)
            {
                result.Add(defeatInfo);
            }
        }

        result.Shuffle();

        List<DefeatInfo> randomizedReturnList = new List<DefeatInfo>();

        // When there are fewer matches than amount, all of them are returned; e.g. 2 matches with
        // amount 3 return 2.
        for (int i = 0; i< amount; i++)
        {
            if (i < result.Count)
            {
                randomizedReturnList.Add(result[i]);
            }
        }

        return randomizedReturnList;
    }
}
