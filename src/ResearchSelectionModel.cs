/*
 * Selection model for assigning a commander to one research. A character is offered only if it
 * isn't the one already assigned and it matches the research's input rule. Remove is offered only
 * when a commander is assigned, and the squad label and in-battle disabling are both turned off.
 */
using ThriftMasterData;
using BridaFen.Supernova.Client;


public class ResearchSelectionModel : CharacterSelectionModel<ResearchSelectionHandler>
{
    public ResearchSelectionModel(int commanderIdAssigned, int researchId)
    {
        ResearchId = researchId;
        CommanderIdAssigned = commanderIdAssigned;
        ShowRemove = commanderIdAssigned > 0;
        // Created last, so the handler gets this model with its ids already set.
        SelectionHandler = new ResearchSelectionHandler(this);
    }

    public int CommanderIdAssigned { get; private set; }
    public int ResearchId { get; private set; }

    #region implemented abstract members of CharacterSelectionModel
    public override bool IsCharacterAvailable (CharacterStats character)
    {
        return character.Id != CommanderIdAssigned && IsInputMatch(character);
    }

    /// <summary>
    /// InputType 1 compares the character id and 2 compares race, and Input 0 accepts anyone.
    /// InputType 2 with Input 3 accepts only race 3, and any other InputType rejects everyone.
    /// </summary>
    private bool IsInputMatch(CharacterStats character)
    {
        MasterData masterData = ModelManager.Instance.Get<MasterData>();
        Research research = masterData.Research[ResearchId];

        //inputType 1=ID, 2=race
        if (research.InputType == 1)
        {
            //0 = any char
            return (research.Input == 0 || character.Id == research.Input);
        }
        else if(research.InputType == 2)
        {
            //0 = any race
            return (research.Input == 0 || character.Character.Race == research.Input);
        }

        return false;

    }

    public override bool ShowSquadLabel
    {
        get
        {
            return false;
        }
    }

    public override bool DisableInBattle
    {
        get
        {
            return false;
        }
    }

    public override ResearchSelectionHandler SelectionHandler {
        get;
        set;
    }
    #endregion


}
