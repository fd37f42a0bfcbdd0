/*
 * Compares a character's stats with a new item against the current ones. The model carries the old
 * item (null when the slot is empty), the new item, the character and an equip callback.
 * OnModelChanged shows either one slot or a side-by-side pair. It then projects new totals by
 * removing the old item's stats and adding the new item's, and each stat row shows the difference.
 * The right button closes the popup and runs the callback when there is one.
 */
using System;
using BridaFen.UIStack;
using UnityEngine;
using BridaFen.SceneTransitionManager;

public class EquipmentComparePopupController : PopupController
{
	[SerializeField] 
	private EquipmentCompareSlot middleSlot;
	[SerializeField] 
	private EquipmentCompareSlot compareLeftSlot;
	[SerializeField]
	private EquipmentCompareSlot compareRightSlot;
	[SerializeField]
	private GameObject compareSlots;

	[SerializeField]
	private StatsCompareComponent hpCompare;
	[SerializeField]
	private StatsCompareComponent attackCompare;
	[SerializeField]
	private StatsCompareComponent defenseCompdare;
	[SerializeField]
	private StatsCompareComponent wisdomCompare;

	protected override void OnModelChanged()
	{
		var model = sceneModel as EquipmentComparePopupModel;

		// When there is nothing to replace, only the middle slot shows the new item. Otherwise the
		// pair shows the old item on the left and the new item on the right.
		if (model.OldEquipment == null)
		{
			compareSlots.SetActive(false);
			middleSlot.gameObject.SetActive(true);
			middleSlot.Init(model.NewEquipment);
		}
		else
		{
			compareSlots.SetActive(true);
			middleSlot.gameObject.SetActive(false);
			
			compareLeftSlot.Init(model.OldEquipment);
			compareRightSlot.Init(model.NewEquipment);
		}

		int origHp     = model.Character.Hp;
		int origAttack = model.Character.Attack;
		int origDef    = model.Character.Defense;
		int origWisdom = model.Character.Wisdom;

		// The current totals already include the old item, so its stats are subtracted here; with
		// an empty slot nothing is removed.
		int hp = origHp - (model.OldEquipment != null ? model.OldEquipment.Hp : 0);
		int attack = origAttack - (model.OldEquipment != null ? model.OldEquipment.Attack : 0);
		int def = origDef - (model.OldEquipment != null ? model.OldEquipment.Defense : 0);
		int wis = origWisdom - (model.OldEquipment != null ? model.OldEquipment.Wisdom : 0);

		// If the new item is already on this character in another slot, its stats are already in
		// the current totals and are not added again. For example, Hp 500, old item 50 and new
		// item 80 give 530.
		bool isEquipped = model.NewEquipment.EquippedBy == model.Character.Id && (model.OldEquipment == null || model.OldEquipment.UUID != model.NewEquipment.UUID);
		int newHp = hp + (!isEquipped ? model.NewEquipment.Hp : 0);
		int newAttack = attack + (!isEquipped ? model.NewEquipment.Attack : 0);
		int newDef = def + (!isEquipped ? model.NewEquipment.Defense : 0);
		int newWis = wis + (!isEquipped ? model.NewEquipment.Wisdom : 0);

		// Each row gets the projected value first and the current value second, so a rise shows an
		// up arrow. The flag is whether that stat's unlock soul is above zero.
		hpCompare.Init(newHp, origHp, model.Character.HpUnlockSoul > 0);
		attackCompare.Init(newAttack, origAttack, model.Character.AttackUnlockSoul > 0);
		defenseCompdare.Init(newDef, origDef, model.Character.DefenseUnlockSoul > 0);
		wisdomCompare.Init(newWis, origWisdom, model.Character.WisdomUnlockSoul > 0);
	}

	public void OnRightButton()
	{
		var model = sceneModel as EquipmentComparePopupModel;
		// The model is read before Close; the callback runs afterwards and is skipped when it is
		// null.
		Close();
		if (model.OnEquipClick != null)
		{
			model.OnEquipClick();
		}
	}
}

/// <summary>
/// The constructor fixes the scene to the compare popup scene, and the properties can be set only
/// there.
/// </summary>
public class EquipmentComparePopupModel : PopupController.LegacyPopupModel
{
	public EquipmentComparePopupModel(EquipmentStats oldStats, EquipmentStats newStats, CharacterStats character, Action onEquip)
	{
		scene = Scene.EquipmentComparePopupScene;

		OldEquipment = oldStats;
		NewEquipment = newStats;
		Character = character;
		OnEquipClick = onEquip;
	}

	public EquipmentStats OldEquipment { get; private set; }
	public EquipmentStats NewEquipment { get; private set; }
	public CharacterStats Character { get; private set; }
	public Action OnEquipClick { get; private set; }
}
