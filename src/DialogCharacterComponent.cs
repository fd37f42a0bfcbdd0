using ThriftMasterData;
using UnityEngine;

/// <summary>
/// One side of the story dialog: the character standing there, shown or sent off with the
/// "enter"/"exit" animations, and posed by the cut-in's template.
/// </summary>
public class DialogCharacterComponent : MonoBehaviour
{
    const string EnterAnimationKey = "enter";
    const string ExitAnimationKey = "exit";

    [SerializeField]
    Animator animator;

    public Character CurrentCharacter { get; private set; }

    public bool IsActive { get; private set; }

    public void SetActive(bool active)
    {
        if (IsActive != active) {
            animator.SetTrigger(active ? EnterAnimationKey : ExitAnimationKey);
        }
        IsActive = active;
    }

    public void Exit()
    {
        SetActive(false);
    }

    /// <summary>
    /// The new character comes on stage at once.
    /// </summary>
    public void ChangeCharacter(Character character)
    {
        CurrentCharacter = character;
        IsActive = false;
        SetActive(true);
    }

    public void ChangeState(Cutin cutin, Character character)
    {
        if (character == CurrentCharacter) {
            animator.SetTrigger(cutin.TemplateType);
        }
    }
}
