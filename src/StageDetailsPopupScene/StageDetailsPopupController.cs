/*
 * Shows the details of one stage at a chosen difficulty in a popup. The model carries the stage
 * and difficulty and names the popup scene; when it changes, the controller looks up that stage's
 * info in master data, hands it to the race match panel and fills three star bonus rows.
 */
using BridaFen.MVP;
using BridaFen.EZBundles;
using BridaFen.Supernova.Client;
using Master = ThriftMasterData;

namespace StageDetailsPopupScene
{
    public class StageDetailsPopupModel : PopupModel
    {
        public Master.Stage Stage;
        public int Difficulty;

        public StageDetailsPopupModel(Master.Stage s, int difficulty)
        {
            Stage = s;
            scene = SceneName.StageDetailsPopupScene;
            Difficulty = difficulty;
        }
    }

    /// <summary>
    /// The controller for the Stage Details Popup
    /// </summary>
    public class StageDetailsPopupController : PopupController<StageDetailsPopupModel>
    {
        [UnityEngine.SerializeField]
        private RaceMatchViewController raceMatchPanel;

        [UnityEngine.SerializeField]
        private StageDetailBonusComponent firstBonus;
        [UnityEngine.SerializeField]
        private StageDetailBonusComponent secondBonus;
        [UnityEngine.SerializeField]
        private StageDetailBonusComponent thirdBonus;

        protected override void OnModelChanged()
        {
            StageDetailsPopupModel sceneModel = this.sceneModel;
            Master.MasterData masterData = ModelManager.Instance.Get<Master.MasterData>();
            // The info is looked up by both stage id and difficulty, so the same stage can show
            // different multipliers per difficulty.
            Master.StageInfo stageInfo = masterData.GetStageInfo(sceneModel.Stage.Id, sceneModel.Difficulty);

            raceMatchPanel.SetDetails(sceneModel.Stage, stageInfo);

            string starMultType = stageInfo.StarMultType;
            // The one-star row always uses a fixed 1.0 multiplier; the two- and three-star rows
            // use Star2Mult and Star3Mult cast to float, and all three share the same
            // StarMultType.
            firstBonus.Init(1, 1.0f, starMultType, BBLocalization.Get("popup_stage_detail_1_star"));
            secondBonus.Init(2, (float)stageInfo.Star2Mult, starMultType, BBLocalization.Get("popup_stage_detail_2_star"));
            thirdBonus.Init(3, (float)stageInfo.Star3Mult, starMultType, BBLocalization.Get("popup_stage_detail_3_star"));
        }
    }
}
