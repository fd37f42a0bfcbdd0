/*
 * Shows the player's character and the boss in a cut-in that the base class timer completes after
 * its delay.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

public class BossBattleCutinHandler : CutinHandler<BossBattleParam>
{
	[SerializeField]
	private CharacterProxy playerCharacterProxy;

	[SerializeField]
	private CharacterProxy opponentCharacterProxy;

	protected override bool AutoDestroy
	{
		get
		{
			return true;
		}
	}

	protected override void OnParamSet()
	{
		SetCharacters(cutinParam.PlayerCharId, cutinParam.BossCharId);
	}

	private void SetCharacters(int playerCharId, int bossCharId)
	{
		CharacterStats playerStats = new CharacterStats(playerCharId);
		CharacterStats bossStats = new CharacterStats(bossCharId);

		// The player is flipped only when its character faces left and the boss only when it faces
		// right, so the two end up facing opposite ways.
		playerCharacterProxy.ShouldFlip = !playerStats.Character.FacingRight;
		playerCharacterProxy.CharacterId = playerCharId;

		opponentCharacterProxy.ShouldFlip = bossStats.Character.FacingRight;
		opponentCharacterProxy.CharacterId = bossCharId;
	}
}
