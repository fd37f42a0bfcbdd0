/*
 * Shows up to three suggestions after a defeat. OnModelChanged asks the model for that many infos
 * and adds a cell for each, and picking a cell or pressing next is forwarded to the model's OnNext
 * callback. A toggle flips the stored preference for the defeat popup and updates its two
 * indicators.
 */
using UnityEngine;
using BridaFen.MVP;
using UnityEngine.UI;
using ThriftMasterData;
using System.Collections.Generic;

public class StrengthenSquadPopupController : PopupController<StrengthenSquadPopupModel>
{
    private const int MAX_NUMBER_OF_CELLS = 3;

    [SerializeField]
    private VerticalLayoutGroup layout;

    [SerializeField]
    private StrengthenSquadCell strengthCellPrefab;

    [SerializeField]
    private GameObject notificationOnGameObject;

    [SerializeField]
    private GameObject notificationOffGameObject;

    protected StrengthenSquadPopupModel model;

    protected  override void OnModelChanged()
    {
        this.model = this.sceneModel;

        List<DefeatInfo> defeatInfos = this.model.GetDefeatInfoList(StrengthenSquadPopupController.MAX_NUMBER_OF_CELLS);

        foreach(var defeatInfo in defeatInfos)
        {
            StrengthenSquadCell instance = Instantiate(this.strengthCellPrefab);
            this.layout.transform.MakeChild(instance.transform);
            instance.Init(defeatInfo, this.OnInfoClicked);
        }

        UpdateNotificationUI();
    }

    public void OnNextButton()
    {
        this.OnInfoClicked(null);
    }

    private void OnInfoClicked(DefeatInfo defeatInfo)
    {
        // Next passes null and always closes the popup. A picked info closes it only when its
        // DestinationType is 1; otherwise the popup stays open while OnNext still runs.
        if (defeatInfo == null || defeatInfo.DestinationType == 1)
        {
            this.Close();
        }
        if (this.model.OnNext != null)
        {
            this.model.OnNext(defeatInfo);
        }
    }

    public override void OnBackButton()
    {
        OnNextButton();
    }

    public void OnEnableDefeatPopup()
    {
        BBPrefs.DefeatPopupEnabled = !BBPrefs.DefeatPopupEnabled;

        UpdateNotificationUI();
    }

    private void UpdateNotificationUI()
    {
        // The on object is active while the preference is false, and the off object while it is
        // true.
        this.notificationOnGameObject.SetActive(!BBPrefs.DefeatPopupEnabled);
        this.notificationOffGameObject.SetActive(BBPrefs.DefeatPopupEnabled);
    }
}
