/*
 * Builds the research tree screen from the model's tree. It lays out one prefab cell per research
 * item in rows of three columns and draws connector arrows up to the required items in the row
 * above. Cell clicks select a cell, fill the detail panel and, on a second click of an open cell,
 * push the roster screen to assign a commander. Prefab heights are measured before drawing because
 * the arrow geometry depends on them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.MVP;
using BridaFen.Common;
using ThriftMasterData;
using Core;

public class ResearchTreeSceneController : SceneController<ResearchTreeSceneModel>
{
    public float arrowHeadOffset = 20;
    public float horizontalSpacing;
    public float verticalSpacing;
    public float treeStartY = -80;

    public Text researchTitleLabel;

    public Transform treeContainer;

    public GameObject treeCell;
    public GameObject arrowHead;
    public GameObject arrowLine;

    public ResearchDetailsInitializer researchDetail;

    public UIBackgroundLayer specialBackground;
    public GameObject normalBackground;

    private TreeCell cellSelected;
    private Research researchSelected;

    /// <summary>
    /// Prefab sizes measured in SceneController_OnModelChanged before any drawing; DrawArrowLines
    /// relies on them.
    /// </summary>
    private float cellHeight;

    private float arrowHeadHeight;
    private float arrowLineHeight;

    public override void Awake()
    {
        base.Awake();
    }


    /// <summary>
    /// The steps run in order: measure prefabs, set the title and background, draw the tree, then
    /// select a cell with a commander. If none is found, the detail panel falls back to its empty
    /// prompt.
    /// </summary>
    protected override void SceneController_OnModelChanged()
    {
        SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
        var rect = treeCell.transform as RectTransform;
        cellHeight = rect.rect.size.y;

        var arrowHeadRect = arrowHead.transform as RectTransform;
        arrowHeadHeight = arrowHeadRect.rect.size.y;

        var arrowLineRect = arrowLine.transform as RectTransform;
        arrowLineHeight = arrowLineRect.rect.size.y;

        researchTitleLabel.text = model.Research.Name + " " + BBLocalization.Get("ui_title_masteries");

        // A non-null background id swaps the normal background for a direct-path special one.
        if (model.Research.BgImageId != null)
        {
            normalBackground.SetActive(false);
            specialBackground.directPath = model.Research.BgImageId;
            specialBackground.type = UIBackgroundLayer.Type.DirectPath;
            specialBackground.UpdateProxy();
        }

        var items = ResearchTree.GetTreeItems(model.Research.Id);
        DrawResearchTree(items);
        SelectActiveResearch();

        if (cellSelected == null)
        {
            researchDetail.Initialize();
        }    
    }

    /// <summary>
    /// Returns the LengthModifier of the first ResearchRarity row whose Rarity matches the assigned
    /// commander's rarity, or 1 if none matches. For example, a rarity 3 commander and a row with
    /// Rarity 3 and LengthModifier 0.8 give 0.8f.
    /// </summary>
    public static float GetResearchMultiplier(int researchId)
    {
        var characterId = Research.GetAssignedCommander(researchId);

        var masterData = SuperNovaModelManager.Instance.Get<MasterData>();

        var character = masterData.Character[characterId];
        foreach (var rarity in masterData.ResearchRarity)
        {
            if (rarity.Rarity == character.Rarity)
            {
                return (float)rarity.LengthModifier;
            }
        }
        return 1f;
    }

    /// <summary>
    /// Opens the roster selection scene for assigning a commander to the selected research.
    /// Completed research is ignored.
    /// </summary>
    public void OnCommanderClick()
    {
        if (!researchSelected.IsComplete)
        {            
            MVPStack stack = Singleton<MVPStack>.Instance;
            Scene scene = new Scene(SceneName.RosterSelectionScene, null);

            scene.Model = new ResearchAssignTableViewModel(researchSelected);
            stack.Push(scene);
        }        
    }

    /// <summary>
    /// A second click on the already-selected cell opens commander assignment if that research is
    /// unlocked and incomplete. Clicking another cell deselects the previous one. In both cases the
    /// clicked cell becomes selected and the detail panel is refilled.
    /// </summary>
    private void OnCellClick(TreeCell currentTreeCell)
    {               
        if (cellSelected == currentTreeCell)
        {
            if (currentTreeCell.IsUnlocked && !currentTreeCell.Completed)
            {
                OnCommanderClick();
            }
        }
        else if (cellSelected != null)
        {
            cellSelected.Selected = false;
        }

        cellSelected = currentTreeCell;
        currentTreeCell.Selected = true;
        researchSelected = currentTreeCell.Research;
        researchDetail.Initialize(currentTreeCell);
    }

    /// <summary>
    /// Rows are drawn top to bottom starting at treeStartY, each verticalSpacing lower, and each
    /// row is passed the row above so arrows can find its parents.
    /// </summary>
    private void DrawResearchTree(IList<Research> items)
    {
        var startY = treeStartY;        
        Research[] previousRow = null;


        int inProgress = ResearchTree.GetResearchInProgress(model.Research.Id);
        if (inProgress == 0)
        {
            inProgress = ResearchTree.GetMaxProgressionInTree(model.Research.Id);
            if (inProgress == 0)
            {
                inProgress = items[0].Id;
            }
        }

        foreach (var row in GetRows(items))
        {
            DrawResearchRow(startY, row, previousRow);
            previousRow = row;
            startY -= verticalSpacing;          
        }
    }

    private void DrawResearchRow(float y, Research[] row, Research[] previousRow)
    {        
        // Columns 0, 1 and 2 sit at x = -horizontalSpacing, 0 and +horizontalSpacing, so the
        // middle column is centered.
        var startX = -horizontalSpacing;

        for (var i = 0; i < row.Length; i++)
        {
            var research = row[i];
            if (research != null)
            {
                var cell = DrawCell(startX, y, research);
                var cellComponent = cell.GetComponent<TreeCell>();
                
                cellComponent.Initialize(research, OnCellClick);
                cellComponent.Completed = research.IsComplete;

                // Looks up each required id in the row above. The search position is not reset
                // between requirements, so Requires must list parents in left-to-right column
                // order. An id that is not found leaves position at previousRow.Length. A
                // first-row item with requirements would index a null previousRow.
                if (research.Requires.Count > 0)
                {
                    var position = 0;
                    for (var value = 0; value < research.Requires.Count; value++)
                    {
                        for (; position < previousRow.Length; position++)
                        {
                            if (previousRow[position] != null && previousRow[position].Id == research.Requires[value])
                            {
                                break;
                            }
                        }
                        // The relative column offset is position - i. For example, a parent in
                        // column 0 and a child in column 2 give -2, so the arrow bends two columns
                        // left.
                        DrawArrowLines(position - i, cell);
                    }                   
                }
            }
            startX += horizontalSpacing;
        }
    }

    /// <summary>
    /// Draws, in the child cell's local space (y up toward the parent row), an arrow head on the
    /// cell's top edge, a short vertical line above it, a vertical segment near the parent and, for
    /// offset parents, a horizontal link between them. The head and first line are nudged relPos *
    /// arrowHeadOffset sideways so several arrows into one cell do not overlap.
    /// </summary>
    private void DrawArrowLines(int relPos, GameObject cell)
    {
        var startX = relPos * arrowHeadOffset;

        // Worked example with verticalSpacing 150, cellHeight 100, arrowHeadHeight 10 and relPos
        // -1: spaceForArrow = 50 and halfArrow = 25. The head sits at y 55, and the line is 16
        // long and centered at y 67.
        var spaceForArrow = verticalSpacing - cellHeight;
        var halfArrow = spaceForArrow / 2f;

        var startY = cellHeight / 2f + arrowHeadHeight / 2f;
        InstantiateAt(arrowHead, startX, startY, cell.transform);
     
        var arrowLineX = startX;
        var arrowLineY = halfArrow - arrowHeadHeight + 1f;

        var arrowLinePosY = cellHeight / 2f + arrowHeadHeight + arrowLineY / 2f - 1f;
        var arrowLineObj = InstantiateAt(arrowLine, arrowLineX, arrowLinePosY, cell.transform);

        var arrowLineRect = arrowLineObj.transform as RectTransform;
        arrowLineRect.sizeDelta = new Vector2(arrowLineRect.rect.size.x, arrowLineY);

        // With horizontalSpacing 200 in the same example, this segment sits at x -200 - (-20) =
        // -180 and y 150 - 50 - 12.5 = 87.5, with height halfArrow (25).
        var arrowLineHorizX = relPos * horizontalSpacing - startX;
        var arrowLineHorizY = verticalSpacing - cellHeight / 2f - halfArrow / 2f;

        var arrowLineHorizObj = InstantiateAt(arrowLine, arrowLineHorizX, arrowLineHorizY, cell.transform);
        var arrowLineHorizRect = arrowLineHorizObj.transform as RectTransform;
        arrowLineHorizRect.sizeDelta = new Vector2(arrowLineHorizRect.sizeDelta.x, halfArrow);

        // The horizontal link is only needed when parent and child are in different columns. It is
        // centered halfway between them at y verticalSpacing/2. Its width is horizontalSpacing
        // minus twice the side offset, plus one line thickness, so the ends overlap the vertical
        // segments.
        if (relPos != 0)
        {
            var arrowLineHoriz2X = relPos * horizontalSpacing / 2;
            var arrowLineHoriz2Y = verticalSpacing / 2;

            var arrowLineHorizLen = horizontalSpacing - Mathf.Abs(startX * 2f) + arrowLineHeight;
            var arrowLineHorizObj2 = InstantiateAt(arrowLine, arrowLineHoriz2X, arrowLineHoriz2Y, cell.transform);
            var arrowLineHoriz2Rect = arrowLineHorizObj2.transform as RectTransform;
            arrowLineHoriz2Rect.sizeDelta = new Vector2(arrowLineHorizLen, arrowLineHoriz2Rect.sizeDelta.y);
        }        
    }
     
    /// <summary>
    /// Resets local scale to one after parenting so the instance keeps its prefab size under a
    /// scaled parent.
    /// </summary>
    private GameObject InstantiateAt(GameObject prefab, float x, float y, Transform parent)
    {
        var instance = Instantiate(prefab);

        instance.transform.SetParent(parent);
        instance.transform.localPosition = new Vector3(x, y, 0);
        instance.transform.localScale = Vector3.one;
        return instance;
    }
     
    private GameObject DrawCell(float x, float y, Research item)
    {
        var obj = InstantiateAt(treeCell, x, y, treeContainer);
        obj.name = "TreeCell_" + item.Id;

        return obj;
    }
    

    /// <summary>
    /// Groups consecutive items with the same Row into three-slot arrays indexed by Col - 1. Input
    /// must be ordered by row, because a repeated Row value after a different one starts a new
    /// array. Columns outside 1..3 are logged and dropped, empty slots stay null, and an empty list
    /// yields no rows.
    /// </summary>
    private IEnumerable<Research[]> GetRows(IList<Research> researchItems)
    {
        var i = 0;
        while (i < researchItems.Count)
        {
            var row = new Research[3];
            var currentRow = researchItems[i].Row;

            while (i < researchItems.Count)
            {
                var research = researchItems[i];
                if (research.Row != currentRow)
                {
                    break;
                }

                if (research.Col >= 1 && research.Col <= 3)
                {
                    row[research.Col - 1] = research;
                }
                else
                {
                    Log.Warning("Invalid research column: " + research.Col);
                }
      
                i++;
            }
          
            yield return row;
        }      
    }

    /// <summary>
    /// Selects the first cell in hierarchy order that has a commander assigned; if none has,
    /// nothing is selected.
    /// </summary>
    private void SelectActiveResearch()
    {
        var cells = GetComponentsInChildren<TreeCell>();
        for (var i = 0; i < cells.Length; i++)
        {
            if (cells[i].CharacterAssigned > 0)
            {
                OnCellClick(cells[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Going back pops only when there is a scene below. While research is in progress, the pop
    /// waits for the notification popup's callback.
    /// </summary>
    public override void OnBackButton()
    {
        var numInProgress = SuperNovaModelManager.Instance.Get<Gamer>().Research.ProgressingItems.Count;        
        if (numInProgress == 0)
        {
            if (Singleton<MVPStack>.Instance.Depth > 1)
            {
                Singleton<MVPStack>.Instance.Pop();
            }
        }
        else
        {
            NotificationPopupTracker.ShowResearchNotificationPopupFirstTime(() =>
            {
                if (Singleton<MVPStack>.Instance.Depth > 1)
                {
                    Singleton<MVPStack>.Instance.Pop();
                }
            });
        }
    }
}


public class ResearchTreeSceneModel
{
    public ResearchTree Research { get; set; }
}
