/*
 * Fills the player and opponent panels from the parameter, then marks the match type. A live
 * opponent gets its label and a sound effect. A bot gets its label plus the alternate smear color.
 */
using UnityEngine;
using UnityEngine.UI;

public class PvpOpponentFoundCutinHandler : CutinHandler<PvpOpponentFoundParam>
{
	[SerializeField]
	PvpCutinComponent playerComponent;
	[SerializeField]
	PvpCutinComponent opponentComponent;
	[SerializeField]
	Color altColor;
	[SerializeField]
	Text matheTypeLabel;
	[SerializeField]
	RawImage smear;

	protected override bool AutoDestroy
	{
		get { return true; }
	}

	protected override void OnParamSet ()
	{
		playerComponent.Init (cutinParam.PlayerCharId, cutinParam.PlayerName, cutinParam.PlayerLeague, cutinParam.PlayerWinStreak);
		opponentComponent.Init (cutinParam.OpponentCharId, cutinParam.OpponentName, cutinParam.OpponentLeague, cutinParam.OpponentWinStreak);

		if (cutinParam.IsLivePlayer)
		{
			matheTypeLabel.text = BBLocalization.Get ("ui_live_player_found");
			// The sound runs as a coroutine on this handler.
			StartCoroutine (SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundEffectCoroutine (SoundManager.SoundEffect.LivePlayerFound));
		}
		else
		{
			matheTypeLabel.text = BBLocalization.Get ("ui_bot_found");
			// smear overlay color
			smear.color = altColor;
			// Every child particle system of the smear gets the same start color, so its particles
			// match the overlay's tint.
			foreach (var particle in smear.GetComponentsInChildren<ParticleSystem> ())
				particle.startColor = altColor;
		}
	}
}
