/*
 * Fills a UIButton's label, icon and border textures from a CommanderSceneButton model entry, then
 * adds a click delegate that runs that entry's OnClick action.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class CommanderSceneButtonInitializer : MonoBehaviour {

	public UILabel label;
	public UITexture icon;
	public UITexture borderstyle;
	
	public void Initialize(CommanderSceneModel.CommanderSceneButton button)
	{
		label.text = button.Text;
		icon.mainTexture = button.Icon;
		Debug.LogWarning ("borderstyle mainTexture to "+borderstyle);
		borderstyle.mainTexture = button.BorderStyle;


		var uibutton = GetComponent<UIButton>();
		uibutton.onClick.Add(new EventDelegate(()=>
		        {
			button.OnClick();
		}));

	}
}
