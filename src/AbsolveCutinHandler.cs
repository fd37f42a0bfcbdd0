/*
 * Shows a cut-in pairing a character with a soul: once the parameter arrives, a coroutine sets the
 * character, the soul thumbnail, the rarity background and the localized label at once, then
 * activates the reveal UI after a configured delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

public class AbsolveCutinHandler : CutinHandler<AbsolveParam>
{
	[SerializeField]
	private GameObject revealUI;

	[SerializeField]
	private CharacterProxy characterProxy;

	[SerializeField]
	private ItemThumbnail soulThumbnail;

	[SerializeField]
	private EquipmentBgComponent _equipmentBgComponent;

	[SerializeField]
	private float revealInfoDelay;

	[SerializeField]
	private Text label;

	protected override void OnParamSet()
	{
		StartCoroutine(PlayAnimation(cutinParam.CharacterId, cutinParam.SoulId));
	}

	private IEnumerator PlayAnimation(int characterId, int soulId)
	{
		characterProxy.CharacterId = characterId;
		soulThumbnail.LoadThumbnail(Const.ProductType.Soul, soulId, Const.CharacterAssetType.Face);
		_equipmentBgComponent.SetRarityBg(Const.ProductType.Soul, soulId);
		label.text = BBLocalization.Get("ui_absolve_cutin");
		// revealUI is only switched on here and never off, so the delay hides it only if it starts
		// inactive.
		yield return new WaitForSeconds(revealInfoDelay);
		revealUI.SetActive(true);
	}
}
