/*
 * Builds the PvP menu: a section of live PvP event cells, then an "Arena" section with the basic
 * league cell and, when the head-to-head feature is on, a direct-match cell. Start reads the
 * feature flag and the sorted event list first, because both the preload path list and the cell
 * list are built from them. A coroutine shows a loading popup, preloads every cell asset, then
 * builds the list and hides the popup. Each cell's click goes through one handler that routes to
 * an event progress scene, a match scene or the list scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class PvpMenuSceneController : BBView {
    private const string basicLeagueKey = "BasicLeague";
    private const string directMatchKey = "DirectMatch";

    [SerializeField]
    private Transform layout;

    [SerializeField]
    private GameObject separatorPrefab;

    /// <summary>
    /// Read once in Start; both GetMenuAssetPaths and BuildList check it, so the preloaded paths
    /// and the built cells agree.
    /// </summary>
    private bool isH2hEnabled = false;

    private List<EventStatus.Event> sortedLivePvpEvents = new List<EventStatus.Event> ();

    private void Start () {
        this.isH2hEnabled = ThriftMasterData.AvailableFeature.IsFeatureAvailable (Const.AvailableFeatures.PvP_H2H_Enabled);

        this.sortedLivePvpEvents = BridaFen.Common.SuperNovaModelManager.Instance.Get<EventStatus> ().GetSortedListOfLivePvpEvents();

        base.StartCoroutine(this.DownloadAssetsAndBuildList());
        SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
    }

    private IEnumerator DownloadAssetsAndBuildList() {
        var loadingId = LoadingPopupManager.Show(0f, LoadingViewModel.HintType.None, false);
        // The list is built only after the preload coroutine finishes, so each cell asset is
        // already in the bundle cache when AddCell asks for it.
        yield return base.StartCoroutine(AssetBundleManager.Instance.PreloadAssets(this.GetMenuAssetPaths()));
        this.BuildList();
        LoadingPopupManager.Hide(loadingId);
    }

    private void BuildList()
    {
        // The "Event Arena" header and its cells are skipped when no PvP event is live; the
        // "Arena" section is always built.
        if(sortedLivePvpEvents.Count>0)
        {
            AddSeparator("Event Arena");

            foreach (EventStatus.Event evt in sortedLivePvpEvents) {
                // Each event cell loads the prefab named by the event's background key, and the
                // event is passed to Init so a click reports which event it came from.
                AddCell (evt.PvpBackgroundPrefab, delegate(PvpMenuCell menuCell) {
                    menuCell.Init (evt, delegate(EventStatus.Event evtSelected, Const.PvpMatchupType matchupType, Const.PvpBattleType battleType, Const.PvpRankType rankType) {
                        this.OnMenuCellClicked (evtSelected, matchupType, battleType, rankType);
                    });
                });
            }
        }

        AddSeparator("Arena");
        AddCell(basicLeagueKey, delegate(PvpMenuCell basicCell) {
            // The basic cell passes no matchup, squad battle and LP rank; OnMenuCellClicked gets a
            // null event here, so ToPvp sees rank LP and opens the list scene.
            basicCell.Init(Const.PvpMatchupType.NONE, Const.PvpBattleType.SQUAD, Const.PvpRankType.LP, delegate(EventStatus.Event evt, Const.PvpMatchupType matchupType, Const.PvpBattleType battleType, Const.PvpRankType rankType) {
                this.OnMenuCellClicked(evt, matchupType, battleType, rankType);
            });
        });

        // The direct-match cell is added under the same "Arena" header without a separator of its
        // own.
        if (isH2hEnabled) {
            AddCell(directMatchKey, delegate(PvpMenuCell h2hCell) {
                h2hCell.Init(Const.PvpMatchupType.H2H, Const.PvpBattleType.SQUAD, Const.PvpRankType.NONE, delegate(EventStatus.Event evt, Const.PvpMatchupType matchupType, Const.PvpBattleType battleType, Const.PvpRankType rankType) {
                    this.OnMenuCellClicked(evt, matchupType, battleType, rankType);
                });
            });
        }
    }

    /// <summary>
    /// Instantiates the prefab for the key through the asset bundle manager, parents it under the
    /// layout with zero local position and unit scale, and hands its PvpMenuCell to the callback. A
    /// null asset is dropped without a call.
    /// </summary>
    private void AddCell(string cellId, Action<PvpMenuCell> onComplete) {
        AssetBundleManager.Instance.InstantiateAsset<GameObject>(AssetPath.GetPvpMenuAssetPath(cellId), delegate(GameObject asset) {
            if (asset != null) {
                asset.transform.SetParent(this.layout.transform);
                asset.transform.localPosition = Vector3.zero;
                asset.transform.localScale = Vector3.one;
                onComplete(asset.GetComponent<PvpMenuCell>());
            }
        }, null);
    }

    /// <summary>
    /// Separators are instantiated directly from the serialized prefab, not through asset bundles;
    /// the label is set only if the prefab has a Text child.
    /// </summary>
    private void AddSeparator(string labelName) {
        GameObject separator = Instantiate<GameObject>(this.separatorPrefab);
        separator.transform.SetParent(this.layout.transform);
        separator.transform.localPosition = Vector3.zero;
        separator.transform.localScale = Vector3.one;
        Text label = separator.GetComponentInChildren<Text>();

        if (label != null) {
            label.text = labelName;
        }
    }

    /// <summary>
    /// Yields one path per cell that BuildList creates, in the same order and under the same H2H
    /// condition, so adding a cell in BuildList also needs its path here.
    /// </summary>
    private IEnumerable<string> GetMenuAssetPaths() {
        foreach (EventStatus.Event evt in sortedLivePvpEvents) {
            yield return AssetPath.GetPvpMenuAssetPath(evt.PvpBackgroundPrefab);
        }

        yield return AssetPath.GetPvpMenuAssetPath(basicLeagueKey);
        if (isH2hEnabled) {
            yield return AssetPath.GetPvpMenuAssetPath(directMatchKey);
        }
    }

    /// <summary>
    /// Tournament and main events open the event progress scene; every other click, including cells
    /// with a null event, falls through to ToPvp.
    /// </summary>
    private void OnMenuCellClicked(EventStatus.Event evt, Const.PvpMatchupType matchupType, Const.PvpBattleType battleType, Const.PvpRankType rankType) {
        if(evt != null && (evt.IsPvpTournament || evt.IsMainEvent))
        {
            SceneRouter.ToEventProgressScene(evt, "Pvp", StackBehaviour.None);
        }
        else
        {
            this.ToPvp(matchupType, battleType, rankType);
        }
    }

    /// <summary>
    /// H2H always opens the match scene with squad battle and no rank, whatever types were passed.
    /// ELO rank opens the match scene with the passed battle type and no matchup. Any other
    /// combination opens the PvP list scene.
    /// </summary>
    private void ToPvp(Const.PvpMatchupType matchupType, Const.PvpBattleType battleType, Const.PvpRankType rankType) {
        if (matchupType == Const.PvpMatchupType.H2H) {
            PvpMatchSceneModel model = new PvpMatchSceneModel(Const.PvpMatchupType.H2H, Const.PvpBattleType.SQUAD, Const.PvpRankType.NONE, null, 0);
            MVPStack.Instance.Push(new BridaFen.MVP.Scene(SceneName.PvpMatchScene, model), StackBehaviour.None, null);
        }
        else if (rankType == Const.PvpRankType.ELO) {
            PvpMatchSceneModel model = new PvpMatchSceneModel(Const.PvpMatchupType.NONE, battleType, rankType, null, 0);
            MVPStack.Instance.Push(new BridaFen.MVP.Scene(SceneName.PvpMatchScene, model), StackBehaviour.None, null);
        }
        else {
            PvpListSceneModel model = new PvpListSceneModel(null);
            MVPStack.Instance.Push(new BridaFen.MVP.Scene(SceneName.PvpListScene, model), StackBehaviour.None, null);
        }
    }

}
