using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A choice of the story dialog: a click hands its number (1 for the first) to the dialog.
/// </summary>
public class DialogCutinChoiceButton : MonoBehaviour
{
    [SerializeField]
    Button button;

    [SerializeField]
    Text label;

    int choice;

    Action<int> onChoice;

    public void Init(int choice, Action<int> onChoice)
    {
        this.choice = choice;
        this.onChoice = onChoice;
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnClick);
    }

    public void SetLabel(string text)
    {
        label.text = text;
    }

    void OnClick()
    {
        if (onChoice != null) {
            onChoice(choice);
        }
    }
}
