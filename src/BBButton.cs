using UnityEngine.UI;

/// <summary>
/// The game's uGUI button: a Button whose onClick listeners run on a click while it is
/// interactable (the newer counterpart of the NGUI BBUIButton).
/// </summary>
public class BBButton : Button
{
}
