using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One emoticon of the PvP chat: shown beside a team's commander, or, in the picker, a button that
/// hands its emotion id to the click handler.
/// </summary>
public class EmotionChatIcon : MonoBehaviour
{
	public int emotion;
	public Button button;

	private Const.Team team;
	private Action<int> onClick;

	public void Init(bool enableButton, Const.Team team, Action<int> onClick)
	{
		this.team = team;
		this.onClick = onClick;
		if (button != null)
		{
			button.interactable = enableButton;
			button.onClick.RemoveAllListeners();
			if (enableButton)
			{
				button.onClick.AddListener(OnClick);
			}
		}
	}

	public Const.Team Team
	{
		get { return team; }
	}

	public void OnClick()
	{
		if (onClick != null)
		{
			onClick(emotion);
		}
	}
}
