/*
 * Fills the confirmation panel shown before a fusion: the soul's details, the gain its rarity
 * would give to the target stat, and the instruction text.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;

public class SacrificeSoulConfirmation : MonoBehaviour {
	[SerializeField] private EquipmentInfoComponent soulComponent;
	[SerializeField] private StatIncreaseComponent statIncrease;
	[SerializeField] private Text instruction;

	public void Init(IGamerCharacterStats character, SoulStats soul, Const.Stats targetStats) {
		soulComponent.Initialize(soul);
		statIncrease.InitForSoulSacrifice(soul, character, targetStats);
		instruction.text = BBLocalization.Get("ui_soul_fusion_instruction", null);
	}
}
