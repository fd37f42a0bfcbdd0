/*
 * Popup that, each time its model changes, shows the model's character stats, commander row, title
 * and message. Each button closes the popup first and then calls the model's matching callback.
 */
using BridaFen.SceneTransitionManager;
using UnityEngine;
using BridaFen.Supernova.Client;


public class ResearchAssignPopupController : BridaFen.MVP.PopupController<ResearchAssignPopupModel>
{
    public StatsInitializer statsInitializer;
    public CommanderSelectionInitializer commanderInitializer;
    public UILabel title;
    public UILabel message;

    private ResearchAssignPopupModel model;

    protected override void OnModelChanged()
    {
        // Cached so the click handlers use the model from the latest change.
        model = sceneModel;
        statsInitializer.Initialize(model.CharacterStats);
        commanderInitializer.Initialize(model.CharacterStats, true, false, false, true, false, null, null, null);

        title.text = model.Title;
        message.text = model.Message;
    }

    public void OnDetailsClick()
    {
        Close();
        model.OnDetailsClick();
    }

    public void OnAssignClick()
    {
        Close();
        model.OnAssignClick();
    }


}
