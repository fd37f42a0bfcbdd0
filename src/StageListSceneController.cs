/*
 * Builds the stage list for one region and difficulty. On a model change it asks GamerProgress for
 * the available stages and instantiates one cell per stage under listParent, passing that
 * difficulty's stars and status. A click pushes the stage details scene with the same difficulty.
 */
using UnityEngine;
using BridaFen.Common;
using BridaFen.MVP;

/// <summary>
/// Lists the stages of a region with their stars and status; a stage opens its details.
/// </summary>
public class StageListSceneController : SceneController<StageListSceneController.StageListSceneModel>
{
    public class StageListSceneModel
    {
        public int RegionId { get; set; }

        /// <summary>
        /// Defaults to 1 when not set. The same value drives the stage lookup, the stars shown and
        /// the detail scene that opens.
        /// </summary>
        public int Difficulty { get; set; } = 1;
    }

    public StageListCell cellPrefab;
    public Transform listParent;

    protected override void SceneController_OnModelChanged()
    {
        var gamerProgress = SuperNovaModelManager.Instance.Get<GamerProgress>();
        foreach (var gamerStage in gamerProgress.GetAvailableStages(model.RegionId, model.Difficulty))
        {
            StageListCell cell = Instantiate(cellPrefab, listParent);
            // Forces the cell's local scale to one, whatever scale the prefab or the parent left
            // on it.
            cell.transform.localScale = Vector3.one;
            cell.Initialize(gamerStage.Stage, model.Difficulty, gamerStage.GetStars(model.Difficulty), gamerStage.Status, OnStageClicked);
        }
    }

    public void OnStageClicked(long stageId)
    {
        Singleton<MVPStack>.Instance.Push(new Scene(SceneName.StageDetailsScene, new StageDetailSceneModel(stageId, model.Difficulty)));
    }
}
