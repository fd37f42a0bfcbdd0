using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the battle round of the stage (the number of battles fought so far) in its label.
/// </summary>
public class BattleRoundLabelController : MonoBehaviour
{
    public void SetBattleRound(int battleRound)
    {
        Text label = GetComponent<Text>();
        label.text = battleRound.ToString("00");
    }
}
