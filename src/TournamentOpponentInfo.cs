/*
 * Fills the tournament opponent panel from the match parameters, showing a "being decided" message
 * until an opponent id above zero is known.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentOpponentInfo : MonoBehaviour {

	[SerializeField] Text _opponentName;
	[SerializeField] Text _opponentGuild;
	[SerializeField] TextureProxy _opponentGuildIcon;

	public void SetOpponentDetails(TournamentMatchParams matchParams)
	{
		// All fields are reset first, so reused panels never keep an earlier opponent's name,
		// guild or icon.
		_opponentGuildIcon.gameObject.SetActive(false);
		_opponentName.text = string.Empty;
		_opponentGuild.text = string.Empty;

		if (matchParams.OpponentId > 0)
		{
			_opponentName.text = matchParams.OpponentName;
			_opponentGuild.text = matchParams.OpponentGuildName;

			if (matchParams.OpponentGuildIconId > 0)
			{
				_opponentGuildIcon.gameObject.SetActive(true);
				_opponentGuildIcon.ChangeAsset(AssetPath.GetGuildIconAssetPath(matchParams.OpponentGuildIconId));
			}
		}
		else
		{
			_opponentName.text = BBLocalization.Get("ui_tournament_next_opp_being_decided");
		}
	}
}
