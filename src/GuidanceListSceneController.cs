/*
 * Builds the help guidance list screen. On a model change it creates one button per HelpGuidance
 * entry under listParent, and a click pushes onto the MVP stack a popup built from that entry's
 * template ids.
 */
using UnityEngine;
using BridaFen.MVP;
using ThriftMasterData;

public class GuidanceListSceneController : SceneController<GuidanceListModel>
{
    public GameObject guidanceListPrefab;

    public Transform listParent;

    /// <summary>
    /// Each model change adds another full set of buttons, because existing buttons are not removed
    /// here.
    /// </summary>
    protected override void SceneController_OnModelChanged()
    {
        createButtonsFromTutorial();
    }
    
    void createButtonsFromTutorial()
    {
        foreach (HelpGuidance helpGuidance in this.model.HelpList)
        {
            createGuidanceListButton(helpGuidance.TemplateIds.ToArray());
        }
    }

    void createGuidanceListButton(string[] templateNames)
    {
        GameObject listButtonObject = Instantiate(guidanceListPrefab);

        GuidanceListButtonController guidanceListButtonController = listButtonObject.GetComponent<GuidanceListButtonController>();

        //Position and scale the object.
        listButtonObject.transform.SetParent(listParent);
        // SetParent keeps world scale by default, so local scale is reset to give the button its
        // prefab size under the parent.
        listButtonObject.transform.localScale = Vector3.one;

        //Set button action listener
        guidanceListButtonController.InitWithData(templateNames, ShowGuidance);
    }

    void ShowGuidance(string[] templates)
    {
        var vm = new GuidancePopupModel(templates);

        var popup = new Popup(vm, vm.scene);
        Singleton<MVPStack>.Instance.Push(popup);
    }
}
