/*
 * Plays a max-level-boost cutin. It sets up the boosted character, the material character's face
 * thumbnail, the boost controller and the success text at once. It then turns on the character's
 * particles and, later, the info panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Common;
using ThriftMasterData;

public class MaxLevelBoostCutinHandler : CutinHandler<MaxLevelBoostParam>
{
	[SerializeField]
	float characterAppearDelay;
	[SerializeField]
	float uiAppearDelay;
	[SerializeField]
	CharacterProxy characterProxy;
	[SerializeField]
	ItemThumbnail materialCharacterFace;
	[SerializeField]
	MaxLevelBoostController maxLevelBoostController;
	[SerializeField]
	GameObject info;
	[SerializeField]
	Text infoText;

	protected override void OnParamSet ()
	{
		StartCoroutine (PlayAnimation (
			cutinParam.character,
			cutinParam.materialCharacterId,
			cutinParam.levelBoostBefore,
			cutinParam.levelBoostAfter
		));
	}

	private IEnumerator PlayAnimation (IGamerCharacterStats character, int materialCharacterId, int boostBefore, int boostAfter)
	{
		characterProxy.CharacterId = character.Id;
		materialCharacterFace.LoadThumbnail (Const.ProductType.Character, materialCharacterId, Const.CharacterAssetType.Face);

		maxLevelBoostController.Init (character, boostBefore, boostAfter);

		infoText.text = BBLocalization.Get ("ui_max_level_boost_successful");

		// The two delays add up. With characterAppearDelay 1 and uiAppearDelay 0.5, the particles
		// start at 1 s and the info panel shows at 1.5 s.
		yield return new WaitForSeconds (characterAppearDelay);

		characterProxy.EnableParticles (true, true);

		yield return new WaitForSeconds (uiAppearDelay);

		info.SetActive (true);
	}
}
