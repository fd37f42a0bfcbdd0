/*
 * Fills the shared equipment stats from the gear master row: name, rarity, combat values, sell
 * value and the craftable flag. One constructor reads the Id of an owned equipment instance and
 * the other takes a gear id directly. Both copy the same fields and set ProductType to Gear.
 */
using BridaFen.Common;
using LitJson;

/// <summary>
/// 石のステータス
/// </summary>
public class GearStats : EquipmentStats
{
    #region Constructor

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="equipment">ギアインスタンスデータ</param>
    public GearStats(Gamer.Equipment equipment) : base(equipment)
    {
        // The master row is indexed by the equipment's Id, so that Id must name a gear entry in
        // master data.
        ThriftMasterData.Gear gearDm = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Gear[equipment.Id];

        Name = gearDm.Name;
        Rarity = gearDm.Rarity;
        Hp = gearDm.Hp;
        Attack = gearDm.Attack;
        Defense = gearDm.Defense;
        Wisdom = gearDm.Wisdom;
        SellValue = gearDm.SellValue;
        ProductType = Const.ProductType.Gear;
        Craftable = gearDm.Craftable;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="gearId">石Id</param>
    public GearStats(int gearId) : base(gearId)
    {
        ThriftMasterData.Gear gearDm = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Gear[gearId];

        Name = gearDm.Name;
        Rarity = gearDm.Rarity;
        Hp = gearDm.Hp;
        Attack = gearDm.Attack;
        Defense = gearDm.Defense;
        Wisdom = gearDm.Wisdom;
        SellValue = gearDm.SellValue;
        ProductType = Const.ProductType.Gear;
        Craftable = gearDm.Craftable;
    }
    #endregion
}
