/*
 * Popup that lists a raid boss's details in a table view and keeps it current. When the model
 * arrives, it builds a data source from the model's instance, then watches RaidBossSync changes.
 * On each change it looks the boss up by id. If the boss is gone, an OK popup is pushed that
 * closes this popup; otherwise a new data source replaces the old one.
 */
using BridaFen;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;

public class RaidBossDetailPopupController : PopupController<RaidBossDetailPopupModel> {
    [SerializeField]
    private UITableView tableView;

    [SerializeField]
    private GameObject infoPrefab;

    [SerializeField]
    private GameObject playerPrefab;

    protected RaidBossDetailPopupModel model;

    protected override void OnModelChanged() {
        this.model = this.sceneModel;

        this.UpdateDynamicUI(this.model.RaidBossIntance);

        base.StartCoroutine((SuperNovaModelManager.Instance as BB2SupernovaModelHandler).OnChange<RaidBossSync>(.3f, delegate(RaidBossSync rbSync) {
            this.UpdateSync(rbSync);
        }));
    }

    private void UpdateSync(RaidBossSync rbSync) {
        // The sync list is keyed by the id as a string, so the numeric id is converted before the
        // lookup.
        RaidBossInstance rbInstance = rbSync.RaidBossList.TryGetValue(this.model.RaidBossIntance.Id.ToString());

        if (rbInstance == null) {
            string mainTx = BBLocalization.Get("raidboss_not_available_title");
            string subTx = BBLocalization.Get("raidboss_not_available_msg");
            var ok = StandardPopupDataModel.Ok(mainTx, subTx, delegate() {
                this.Close();
            });
            MVPStack.Instance.Push(new Popup(ok, ok.scene, true), StackBehaviour.None, null);
        }
        else {
            this.UpdateDynamicUI(rbInstance);
        }
    }

    private void UpdateDynamicUI(RaidBossInstance rbInstance) {
        // A fresh data source is built on every update, so the attacker rows are rebuilt from
        // scratch each time.
        this.tableView.DataSource = new RaidBossDetailDataSource(rbInstance, infoPrefab, playerPrefab);
    }
}
