/*
 * Fills the pre-battle cut-in. Both characters are posed facing each other. For PvP it also sets
 * the league badges, the names and a match-found label. A live opponent also plays a sound, and a
 * bot switches the label background to the alternate color. Both Setup overloads share
 * SetCharacters, and the boss overload sets only the characters.
 */
using UnityEngine;
using BridaFen.Supernova.Client;
using ThriftMasterData;

public class BattleCutinHandler : MonoBehaviour
{
	public CharacterProxy				playerCharacterProxy;
	public CharacterProxy				opponentCharacterProxy;
	public PvpRankAnimation				playerRank;
	public PvpRankAnimation				opponentRank;
	public UILabel						playerNameLabel;
	public UILabel						opponentNameLabel;
	public UILabel						matchFoundLabel;
	public UnityEngine.SpriteRenderer	labelBG;
	public Color						altColor;

	public void Setup(PvpOpponentFoundParam param)
	{
		SetCharacters(param.PlayerCharId, param.OpponentCharId);
	
		playerRank.InitVisual(ModelManager.Instance.Get<MasterData>().PvpLeague[param.PlayerLeague]);
		opponentRank.InitVisual(ModelManager.Instance.Get<MasterData>().PvpLeague[param.OpponentLeague]);

		playerNameLabel.text = param.PlayerName;
		opponentNameLabel.text = param.OpponentName;

		if (param.IsLivePlayer)
		{
			matchFoundLabel.text = Localization.instance.Get("ui_live_player_found");
			StartCoroutine(SoundManager.Instance.PlaySoundEffectCoroutine(SoundManager.SoundEffect.LivePlayerFound));
		}
		else
		{
			matchFoundLabel.text = Localization.instance.Get("ui_bot_found");
			// Only the bot branch recolors the label background; the live branch leaves the color
			// the prefab already has.
			labelBG.color = altColor;
		}
	}

	public void Setup(BossBattleParam param)
	{
		SetCharacters(param.PlayerCharId, param.BossCharId);
	}

	/// <summary>
	/// The flip flags are inverted between the two sides so each side faces the other. A
	/// right-facing player character is not flipped, while a right-facing opponent is. The stats
	/// are built with a second argument of 0 and are used only to read the character record and the
	/// id.
	/// </summary>
	private void SetCharacters(int id1, int id2)
	{
		var player = new CharacterStats(id1, 0);
		var opponent = new CharacterStats(id2, 0);	

		playerCharacterProxy.ShouldFlip = !player.Character.FacingRight;
		playerCharacterProxy.CharacterId = player.Id;

		opponentCharacterProxy.ShouldFlip = opponent.Character.FacingRight;
		opponentCharacterProxy.CharacterId = opponent.Id;
	}
}
