/*
 * Shows one of two play-button containers, depending on whether there is a raid boss, and passes
 * play presses on to the callback set by Init.
 */
using UnityEngine;
using System;

public class EventEntryButtonsController : MonoBehaviour
{
	[SerializeField]
	GameObject playButtonRaidContainer;
	[SerializeField]
	GameObject playButtonNoRaidContainer;
	
	Action onPlayCallback;
	
	public void Init(Action onPlay)
	{
		onPlayCallback = onPlay;
	}

	public void UptateView(bool isRaidBoss)
	{
		EnableButtons(isRaidBoss);
	}

	public void OnPlay()
	{
		if (onPlayCallback != null)
			onPlayCallback();
	}

	void EnableButtons(bool isRaid)
	{
		playButtonRaidContainer.SetActive(isRaid);
		playButtonNoRaidContainer.SetActive(!isRaid);

		if(isRaid)
		{
			// The raid container's RaidBossRefreshController is initialised each time the raid
			// view is shown.
			var identifier = playButtonRaidContainer.GetComponent<RaidBossRefreshController>();
			identifier.Init();
		}
	}
}
