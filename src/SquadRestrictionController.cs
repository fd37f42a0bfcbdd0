/*
 * Unity-serializable struct that shows whether a character or squad meets stage squad restrictions
 * by toggling three GameObjects. Each check chooses INVISIBLE when there is no checker or no
 * restriction applies, otherwise VALID or INVALID from the checker. The checks return true when
 * nothing restricts the squad.
 */
using System;
using UnityEngine;

[Serializable]
public struct SquadRestrictionController
{
    public GameObject ValidContainer;
    public GameObject InvalidContainer;
    public GameObject ButtonContainer;

    private enum State
    {
        INVISIBLE,
        INVALID,
        VALID
    }

    private void SetState(State state)
    {
        // Null containers are skipped, so any of the three may be left unassigned. At most one of
        // Valid and Invalid is active, the button shows for either, and INVISIBLE hides all three.
        if(ValidContainer != null)
        {
            ValidContainer.SetActive(state == State.VALID);
        }
        
        if(InvalidContainer != null)
        {
            InvalidContainer.SetActive(state == State.INVALID);
        }

        if (ButtonContainer != null)
        {
            ButtonContainer.SetActive(state != State.INVISIBLE);
        }
    }

    public bool CheckStageSquadRestrictions(CharacterStats character, SquadRestrictionsChecker restrictionsChecker, int squadIndex)
    {
        // A null character is treated as unrestricted and hides the indicators, the same as a
        // missing checker or no restriction for this squad index.
        if (restrictionsChecker == null || !restrictionsChecker.ExistsRestrictionForSquadIndex(squadIndex) || character == null)
        {
            SetState(State.INVISIBLE);
            return true;
        }

        // Validates by the character's master id against the squad at squadIndex.
        var valid = restrictionsChecker.IsCharacterValid(character.Character.Id, squadIndex);
        SetState(valid ? State.VALID : State.INVALID);

        return valid;
    }

    public bool CheckStageSquadRestrictions(SquadRestrictionsChecker restrictionsChecker, int squadIndex)
    {
        if (restrictionsChecker == null || !restrictionsChecker.ExistsRestrictionForSquadIndex(squadIndex))
        {
            SetState(State.INVISIBLE);
            return true;
        }

        var valid = restrictionsChecker.IsSquadValid(squadIndex);
        SetState(valid ? State.VALID : State.INVALID);

        return valid;
    }

    public void SetButtonActive(SquadRestrictionsChecker restrictionsChecker, bool isValid)
    {
        // Unlike the checks, this takes validity from the caller, and it hides everything when
        // there is no checker or the checker's setup is not valid.
        if (restrictionsChecker == null || restrictionsChecker.IsSetupValid == false)
        {
            SetState(State.INVISIBLE);
            return;
        }

        SetState(isValid ? State.VALID : State.INVALID);
    }
}
