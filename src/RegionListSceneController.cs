using UnityEngine;
using BridaFen.Common;
using BridaFen.MVP;

/// <summary>
/// Lists the regions the player has reached, campaign or event ones by the model's state; a
/// region opens its stage list.
/// </summary>
public class RegionListSceneController : SceneController<RegionListSceneModel>
{
    /// <summary>
    /// The chapter whose cut-in is due when the list opens next: set on a region's first clear to
    /// the region that follows; 0 when none is due.
    /// </summary>
    public static int ChapterCutinToPlay;

    public RegionListCell cellPrefab;
    public Transform listParent;

    protected override RegionListSceneModel MakeDefaultModel()
    {
        return new RegionListSceneModel { State = RegionListSceneModel.RegionListState.Normal };
    }

    protected override void SceneController_OnModelChanged()
    {
        var gamerProgress = SuperNovaModelManager.Instance.Get<GamerProgress>();
        // Event regions are only offered at difficulty 1, as the progress model evaluates them.
        var regions = model.State == RegionListSceneModel.RegionListState.Events
            ? gamerProgress.GetAvailableEventRegions()
            : gamerProgress.GetAvailableNormalRegions(1);

        foreach (var gamerRegion in regions)
        {
            RegionListCell cell = Instantiate(cellPrefab, listParent);
            cell.transform.localScale = Vector3.one;
            cell.Initialize(gamerRegion.Region, gamerRegion.Status);
            cell.onButtonClick += OnRegionClicked;
        }
    }

    public override void OnInitialized()
    {
        base.OnInitialized();
        ThriftMasterData.Region region;
        if (ChapterCutinToPlay > 0 && SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Region.TryGetValue(ChapterCutinToPlay, out region))
        {
            StartCoroutine(EventCutinManager.ShowChapterCutin(BBLocalization.Get("ui_new_chapter", "New Chapter"), region.RegionName, 0,
                string.Format(AssetPath.regionListPath, region.Id, "cell_current")));
        }
        ChapterCutinToPlay = 0;
    }

    public void OnRegionClicked(int regionId)
    {
        SceneRouter.ToStageListScene(regionId);
    }
}
