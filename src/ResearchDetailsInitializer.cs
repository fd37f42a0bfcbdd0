/*
 * Fills the research detail panel, either with a "touch a mastery" prompt or with a tree cell's
 * research name, description and effect icon. The lock icon, overlay and assign button follow the
 * research state, with an assigned commander taking priority.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;
using BridaFen.Common;

public class ResearchDetailsInitializer : MonoBehaviour
{
    public Text researchName;
    public Text description;
    public TextureProxy textureProxy;
    public GameObject lockIcon;
    public GameObject overlay;
    public BBButton assignButton;
    public ResearchProgress researchProgress;

    private TreeCell treeCell;

    /// <summary>
    /// Empty-state setup: clears the name, shows the localized prompt and hides the icons and the
    /// assign button.
    /// </summary>
    public void Initialize()
    {
        researchName.text = string.Empty;
        description.text = BBLocalization.Get("ui_desc_touch_mastery");
        EnableIcon(false);
    }

    /// <summary>
    /// The effect icon path is built from the icon id of the research's effect in master data.
    /// </summary>
    public void Initialize(TreeCell cell)
    {
        treeCell = cell;
        var researchItem = cell.Research;
        var characterId = Research.GetAssignedCommander(researchItem.Id);
       
        researchProgress.TreeCell = treeCell;
        researchProgress.Research = researchItem;
               
        EnableIcon(true);
      
        researchName.text = researchItem.Name;
        description.text = researchItem.Description;

        var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
        var researchEffect = masterData.ResearchEffect[researchItem.Effect];
        var iconId = researchEffect.Icon;

        textureProxy.ChangeAsset(string.Format("Assets/AssetBundles/Research/{0}", iconId));
    
        // Branch order matters: an assigned commander keeps assigning enabled even if the research
        // is complete, and only after that does completion disable it. Locked research shows the
        // lock icon and overlay.
        if (characterId > 0)
        {
            lockIcon.SetActive(false);
            overlay.SetActive(false);
            assignButton.enabled = true;
        }
        else if (researchItem.IsComplete)
        {
            lockIcon.SetActive(false);
            overlay.SetActive(false);
            assignButton.enabled = false;
        }
        else if (researchItem.IsUnlocked)
        {
            lockIcon.SetActive(false);
            overlay.SetActive(false);
            assignButton.enabled = true;
        }
        else
        {
            lockIcon.SetActive(true);
            overlay.SetActive(true);
            assignButton.enabled = false;
        }
     
    }

    /// <summary>
    /// Turns the lock icon, effect icon and assign button on or off together; Initialize(cell) then
    /// sets the lock icon per state.
    /// </summary>
    private void EnableIcon(bool set)
    {
        lockIcon.SetActive(set);
        textureProxy.gameObject.SetActive(set);
        assignButton.gameObject.SetActive(set);
    }
}
