/*
 * Popup model carrying the raid boss instance and naming the detail popup scene to open.
 */
using BridaFen.MVP;
public class RaidBossDetailPopupModel : StandardPopupDataModel {
    public RaidBossInstance RaidBossIntance { get; private set; }

    public RaidBossDetailPopupModel(RaidBossInstance rbInstance) {
        scene = SceneName.RaidBossDetailPopupScene;

        this.RaidBossIntance = rbInstance;
    }
}
