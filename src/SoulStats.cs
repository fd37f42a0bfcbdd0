/*
 * Builds equipment stats for a soul by copying name, rarity, combat values, sell value, affinity,
 * race, base character and craftability from its master-data record. The record is found either
 * from an owned equipment entry or from a bare soul id.
 */
using BridaFen.Common;
using ThriftMasterData;



public class SoulStats : EquipmentStats
{
	public int Affinity { get; private set; }
	public int Race { get; private set; }
	public int BaseCharacterId { get; private set; }

	public SoulStats(Gamer.Equipment equipment)
		: base(equipment)
	{
        // The record is looked up by equipment.Id here; the soulId constructor repeats the same
        // copying, so any field added here must be added there too.
        Souls master = SuperNovaModelManager.Instance.Get<MasterData>().Souls[equipment.Id];
		Name = master.Name;
		Rarity = master.Rarity;
		Hp = master.Hp;
		Attack = master.Attack;
		Defense = master.Defense;
		Wisdom = master.Wisdom;
		SellValue = master.SellValue;
		ProductType = Const.ProductType.Soul;
		Affinity	= master.Affinity;	
		Race		= master.Race;		
		BaseCharacterId = master.CharId;
		Craftable = master.Craftable; 
	}

	public SoulStats(int soulId)
		: base (soulId)
	{
		Souls master = SuperNovaModelManager.Instance.Get<MasterData>().Souls[soulId];
		Name = master.Name;
		Rarity = master.Rarity;
		Hp = master.Hp;
		Attack = master.Attack;
		Defense = master.Defense;
		Wisdom = master.Wisdom;
		SellValue = master.SellValue;
		ProductType = Const.ProductType.Soul;
		Affinity	= master.Affinity;	
		Race		= master.Race;		
		BaseCharacterId = master.CharId;
		Craftable = master.Craftable; 
	}
}
