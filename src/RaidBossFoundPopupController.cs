/*
 * Shows the popup for a newly found raid boss and stops the music when its model arrives. Either
 * button reports the player's choice, closes the popup, then runs the matching callback if one was
 * given. Closing restarts the home music, and Back is handled as "Fight Later".
 */
using BridaFen.MVP;
using UnityEngine;

public class RaidBossFoundPopupController : PopupController<RaidBossFoundPopupModel>
{
	protected RaidBossFoundPopupModel model;

	#region UnityEngine

	protected override void OnModelChanged()
	{
		model = sceneModel;
		SoundManager.Instance.StopMusic();
	}

	#endregion

	#region Actions

	public void OnIgnoreClick()
	{
		Reporting.ReportRaidBossEncounterAction(model.RaidBossInstance, "Fight Later");
		Close();
		// The callback runs only after Close has returned.
		if (model.IgnoreAction != null)
		{
			model.IgnoreAction();
		}
	}

	public void OnFightClick()
	{
		Reporting.ReportRaidBossEncounterAction(model.RaidBossInstance, "Fight Now");
		Close();
		if (model.FightAction != null)
		{
			model.FightAction();
		}
	}

	#endregion

	public override void Close()
	{
		SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
		base.Close();
	}

	public override void OnBackButton()
	{
		OnIgnoreClick();
	}
}
