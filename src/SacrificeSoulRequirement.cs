/*
 * Fills the requirements panel for one stat: the soul slot, the percent range, and rows for the
 * rarity, race and affinity requirements read from the character's awakening data. It ends with
 * either the projected stat increase when a soul is slotted, or an instruction when the slot is
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;

public class SacrificeSoulRequirement : MonoBehaviour {
	[SerializeField] private SacrificeSoulComponent soulSlot;
	[SerializeField] private StatIncreaseComponent statIncrease;
	[SerializeField] private SacrificeSoulPercentComponent powerPercent;
	[SerializeField] private Image raceReqIcon;
	[SerializeField] private Image affinityReqIcon;
	[SerializeField] private RarityComponent rarityReqComponent;
	[SerializeField] private GameObject raceReqObject;
	[SerializeField] private GameObject affinityReqObject;
	[SerializeField] private GameObject noRaceReqObject;
	[SerializeField] private GameObject noAffinityReqObject;
	[SerializeField] private GameObject rarityReqObject;
	[SerializeField] private Text raceReqLabel;
	[SerializeField] private Text affinityReqLabel;
	[SerializeField] private Text rarityReqLabel;
	[SerializeField] private Text instruction;

	public void Init(IGamerCharacterStats character, Const.SacrificeSoulState state, int soulId, Const.Stats targetStats) {
		CharacterAwakening characterAwakening = character.Awakening;

		soulSlot.Init(characterAwakening, soulId, state, targetStats, false);
		powerPercent.Init(character, targetStats);

		// With no awakening data the three requirement rows are not touched and keep whatever
		// state the prefab or an earlier call left.
		if(characterAwakening != null) {
			int rarityReq = characterAwakening.GetRequirement(targetStats, CharacterAwakening.RequirementType.RarityReq);
			// A rarity requirement of zero or less counts as none, and its row object is hidden.
			rarityReqComponent.gameObject.SetActive (rarityReq > 0);
			if(rarityReq > 0) {
				rarityReqComponent.Init(rarityReq, 0);
				rarityReqLabel.text = string.Format(BBLocalization.Get("ui_rarity_requirement", null), Const.GetRarityString(rarityReq));
			} else {
				rarityReqObject.SetActive(false);
			}

			// A positive race value is the required race, cast straight to Const.Race for the icon
			// and label.
			int raceReq = characterAwakening.GetRequirement(targetStats, CharacterAwakening.RequirementType.RaceReq);
			bool hasRaceReq = raceReq > 0;

			raceReqIcon.gameObject.SetActive(hasRaceReq);
			raceReqObject.SetActive(hasRaceReq);
			noRaceReqObject.SetActive(!hasRaceReq);

			if(hasRaceReq) {
				CharacterStatsBase.SetRaceIcon(raceReqIcon, (Const.Race)raceReq);
				raceReqLabel.text = Const.GetRaceString(raceReq);
			}

			int affinityReq = characterAwakening.GetRequirement(targetStats, CharacterAwakening.RequirementType.AffinityReq);
			// The affinity threshold is above 1, not above 0, so a value of 1 is treated the same
			// as no requirement.
			bool hasAffinityReq = affinityReq > 1;

			affinityReqIcon.gameObject.SetActive(hasAffinityReq);
			affinityReqObject.SetActive(hasAffinityReq);
			noAffinityReqObject.SetActive(!hasAffinityReq);
			
			if(hasAffinityReq) {
				CharacterStatsBase.SetAffinityIcon(affinityReqIcon, (Const.Affinity)affinityReq);
				affinityReqLabel.text = ((Const.Affinity)affinityReq).ToString();
			}
		}

		// Both are hidden first, and then exactly one is shown again depending on whether the slot
		// holds a soul.
		instruction.gameObject.SetActive(false);
		statIncrease.gameObject.SetActive(false);

		if(soulId > 0) {
			statIncrease.gameObject.SetActive(true);
			statIncrease.Init(character, targetStats);
		} else {
			instruction.gameObject.SetActive(true);
			instruction.text = BBLocalization.Get("ui_soul_fusion_requirement_instruction", null);
		}
	}
}
