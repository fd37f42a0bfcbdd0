/*
 * Fills the panel shown once a soul has been fused: the soul slot, the stat change the character's
 * awakening now gives for the target stat, and the completion instruction.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;

public class SacrificeSoulCompleted : MonoBehaviour {
	[SerializeField] private SacrificeSoulComponent soulSlot;
	[SerializeField] private StatIncreaseComponent statIncrease;
	[SerializeField] private Text instruction;

	public void Init(IGamerCharacterStats character, Const.SacrificeSoulState state, int soulId, Const.Stats targetStats) {
		CharacterAwakening characterAwakening = character.Awakening;

		soulSlot.Init(characterAwakening, soulId, state, targetStats, true);
		statIncrease.Init(character, targetStats);
		instruction.text = BBLocalization.Get("ui_soul_fusion_complete_instruction", null);
	}
}
