/*
 * One option of a drop-down list: it stores its text and position, shows a localized label, tints
 * its background on request and forwards its click to the owner's callback.
 */
using BridaFen.MVP;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropDownCell : MonoBehaviour
{
	public Image Background;
	public Text Label;

	Action<DropDownCell> onClick;

	public string Content { get; private set; }
	public string LocalizedContent { 
		get
		{
			// Example: Content "Sword" gives the key "dropdown_item_sword", with Content passed as
			// the second argument.
			var key = string.Format("dropdown_item_{0}", Content).ToLowerInvariant();
			return BBLocalization.Get(key, Content);
		}
	}
	public int Index { get; private set; }
	
	public void Init(int index, string content, Action<DropDownCell> onSelected)
	{
		Content = content;
		Index = index;
		
		Label.text = LocalizedContent;
		this.onClick = onSelected;
	}
		
	public void OnClick()
	{
		if (onClick != null)
		{
			onClick(this);
		}
	}
	
	public void ChangeColor(Color color) {
		Background.color = color;
	}
}
