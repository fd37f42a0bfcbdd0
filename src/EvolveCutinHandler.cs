/*
 * Plays an evolution cutin. It first shows the original character and a localized label. After
 * revealDelay seconds it swaps to the evolved character, turns on its particles and activates the
 * reveal object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ThriftMasterData;
using BridaFen.Common;

public class EvolveCutinHandler : CutinHandler<EvolveParam>
{
	[SerializeField]
	GameObject reveal;
	[SerializeField]
	CharacterProxy characterProxy;
	[SerializeField]
	CharacterProxy evolvedCharacterProxy;
	[SerializeField]
	float revealDelay;
	[SerializeField]
	Text label;

	protected override void OnParamSet ()
	{
		StartCoroutine (PlayAnimation (cutinParam.OriginalCharId, cutinParam.EvolvedCharId));
	}

	private IEnumerator PlayAnimation(int startCharId, int evolvedCharId)
	{
		characterProxy.CharacterId = startCharId;

		var labelText = "ui_evolve_cutin";

		var mData = SuperNovaModelManager.Instance.Get<MasterData>();
		var origChar = mData.Character.TryGetValue(startCharId);
		// When the lookup gives null, the default label stays; only a commander egg gets the egg
		// label.
		if (origChar != null && origChar.IsCommanderEgg)
		{
			labelText = "ui_evolve_egg_cutin";
		}

		label.text = BBLocalization.Get(labelText);

		yield return new WaitForSeconds (revealDelay);

		// The original proxy is emptied and hidden before the evolved one is shown, so the two are
		// never visible together.
		characterProxy.Empty ();
		characterProxy.gameObject.SetActive (false);
		evolvedCharacterProxy.gameObject.SetActive (true);
		evolvedCharacterProxy.CharacterId = evolvedCharId;
		evolvedCharacterProxy.EnableParticles (true, true);

		reveal.SetActive (true);
	}
}
