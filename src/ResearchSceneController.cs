using System.Collections.Generic;
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine;

/// <summary>
/// The research menu (ResearchScene): a button per research tree, those still to master first,
/// unlocked ones before locked; an unlocked tree's button opens the tree (ResearchTreeScene).
/// </summary>
public class ResearchSceneController : SceneController<ResearchSceneModel>
{
    public UIScrollView scrollView;

    public Transform buttonContainer;

    public ResearchButtonInitializer buttonPrefab;

    protected override void SceneController_OnModelChanged()
    {
        SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
        var trees = new List<ResearchTree>(ResearchTree.GetResearchTrees(false));
        trees.AddRange(ResearchTree.GetResearchTrees(true));
        foreach (ResearchTree tree in trees)
        {
            ResearchButtonInitializer button = Instantiate(buttonPrefab);
            button.transform.SetParent(buttonContainer, false);
            button.Initialize(tree, scrollView, () => OnTreeClick(tree));
        }
    }

    private void OnTreeClick(ResearchTree tree)
    {
        var treeModel = new ResearchTreeSceneModel { Research = tree };
        MVPStack.Instance.Push(new Scene(SceneName.ResearchTreeScene, treeModel));
    }
}
