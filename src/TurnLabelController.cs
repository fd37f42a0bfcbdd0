/*
 * Shows the turns left as a two-digit number, using the normal colour, the medium colour below
 * half the maximum and the low colour below a quarter.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnLabelController : MonoBehaviour
{

    public Color normalColor;
    public Color mediumColor;
    public Color lowColor;

    public void SetTurn(int turnLeft, int maxTurn)
    {
        Text label = GetComponent<Text>();
        label.text = turnLeft.ToString("00");
        label.color = normalColor;
        // Integer division: maxTurn 10 gives 5 and 2, so 4 turns left is medium and 1 is low; the
        // second check overrides the first.
        if (turnLeft < maxTurn / 2)
        {
            label.color = mediumColor;
        }
        if (turnLeft < maxTurn / 4)
        {
            label.color = lowColor;
        }
    }
}
