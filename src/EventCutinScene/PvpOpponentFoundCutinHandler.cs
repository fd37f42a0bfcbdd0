/*
 * Fills the PvP match cutin: character proxies, rank visuals looked up in master data PvpLeague by
 * each league value, both names, and a heading chosen by whether the opponent is a live player.
 */
using UnityEngine;
using ThriftMasterData;
using BridaFen.Supernova.Client;

namespace EventCutinScene
{
	public class PvpOpponentFoundCutinHandler : MonoBehaviour {
		
		// Components
		public CharacterProxy playerCharacterProxy;
		public CharacterProxy opponentCharacterProxy;
		public PvpRankAnimation playerRank;
		public PvpRankAnimation opponentRank;
		public UILabel playerNameLabel;
		public UILabel opponentNameLabel;
		public UILabel matchFoundLabel;

		public void Setup(PvpOpponentFoundParam param)
		{
			playerCharacterProxy.CharacterId = param.PlayerCharId;
			opponentCharacterProxy.CharacterId = param.OpponentCharId;
			// A league value with no matching entry in PvpLeague makes this lookup fail before any
			// label is set.
			playerRank.InitVisual(ModelManager.Instance.Get<MasterData>().PvpLeague[param.PlayerLeague]);
			opponentRank.InitVisual(ModelManager.Instance.Get<MasterData>().PvpLeague[param.OpponentLeague]);
			playerNameLabel.text = param.PlayerName;
			opponentNameLabel.text = param.OpponentName;
			
			if (param.IsLivePlayer)
			{
				matchFoundLabel.text = "Live Player Found!";
			}
			else
			{
				matchFoundLabel.text = "Opponent Found!";
			}
		}
	}
}
