/*
 * Sets up one research tree button: name, lock state, click hookup, scroll dragging, mastered
 * count, background, assigned commander face, race icon, assign hint and completed state.
 * UpdateCompletedResearch later refreshes the count from the stored tree, so Initialize must run
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using BridaFen.Supernova.Client;
using ThriftMasterData;

[RequireComponent(typeof(UIButton))]
public class ResearchButtonInitializer : MonoBehaviour
{
    public UILabel label;

    public UILabel completeLabel;

    public ResearchProgress researchProgress;
    public GameObject locked;
    public GameObject assignLabel;
    public NGUITextureProxy commanderProxy;
    public NGUITextureProxy backgroundProxy;
    public UISprite raceIcon;

    public GameObject allResearchCompleted;
    public GameObject assignmentBackground;

    private ResearchTree myResearchTree;

    public void Initialize(ResearchTree researchTree, UIScrollView scrollView, System.Action onClick) {
        myResearchTree = researchTree;
        label.text = researchTree.Name;
        
        UIButton button = GetComponent<UIButton>();
        bool isUnlocked = researchTree.IsUnlocked;
        locked.SetActive(!isUnlocked);
        if (isUnlocked)
        {
            // The click delegate is added only when the tree is unlocked, so a locked button does
            // nothing.
            button.onClick.Add(new EventDelegate(()=>onClick()));
        }

        GetComponent<UIDragScrollView>().scrollView = scrollView;

        bool isCompleted;
        System.Collections.Generic.IList<Research> researchItems = ResearchTree.GetTreeItems(researchTree.Id);

        int completedCount = GetCompleted(researchItems);
        // D2 pads to two digits, so 3 of 12 shows "03/12 Mastered".
        completeLabel.text = string.Format("{0:D2}/{1:D2} Mastered", completedCount, researchItems.Count);
        isCompleted = completedCount == researchItems.Count;

        backgroundProxy.ChangeAsset(string.Format("Assets/AssetBundles/Research/{0}_ab.png", researchTree.TreeBgImageId));
        bool hasCommanderAssigned = false;
        int race = 0;
        // Stops at the first item with an assigned commander. race and researchProgress.Research
        // come from that item, or from the last item if none has a commander.
        foreach(Research research in researchItems)
        {
            race = research.Input;
            int commanderId = Research.GetAssignedCommander(research.Id);
            researchProgress.Research = research;

            if (commanderId > 0)
            {
                hasCommanderAssigned = true;
                commanderProxy.ChangeAsset(AssetPath.GetProductAssetPath(Const.ProductType.Character, commanderId));
                break;
            }
        }

        if (race != 0)
        {
            // The race number is cast to Const.Race and its name lower-cased after "race_".
            raceIcon.spriteName = "race_" + ((Const.Race)race).ToString().ToLower();
        }
        else
        {
            raceIcon.enabled = false;
            // Zero width keeps the hidden icon from taking up space.
            raceIcon.width = 0;
        }

        // The assign hint shows only for an unlocked, unfinished tree with no commander assigned.
        assignLabel.SetActive(!hasCommanderAssigned && isUnlocked && !isCompleted);

        if (isCompleted)
        {
            allResearchCompleted.SetActive(true);
            assignmentBackground.SetActive(false);
        }
    }

    private int GetCompleted(System.Collections.Generic.IList<Research> items)
    {
        int completedCount;

        completedCount = 0;

        int[] completedIds = ModelManager.Instance.Get<Gamer>().Research.CompleteItems;

        // BinarySearch needs ascending order, so the returned id array is sorted in place first.
        System.Array.Sort(completedIds);

        foreach (Research research in items)
        {
            // BinarySearch returns a non-negative index only when the id is present.
            if (System.Array.BinarySearch(completedIds, research.Id) >= 0)
            {
                completedCount++;
            }
        }
        return completedCount;
    }

    public void UpdateCompletedResearch()
    {
        System.Collections.Generic.IList<Research> researchItems = ResearchTree.GetTreeItems(myResearchTree.Id);

        int completedCount = GetCompleted(researchItems);
        if (completedCount == researchItems.Count)
        {
            assignLabel.SetActive(false);
            assignmentBackground.SetActive(false);
            allResearchCompleted.SetActive(true);
        }
        else
        {
            // An unfinished tree shows the assign hint again and hides the commander face.
            assignLabel.SetActive(true);
            commanderProxy.gameObject.SetActive(false);
        }

        completeLabel.text = string.Format("{0:D2}/{1:D2} Mastered", completedCount, researchItems.Count);
    }

}
