/// <summary>
/// The product types a bank item holds in ProductType (Const.ProductType's values). Manufacture
/// materials are items: they stack, so only they are bought or donated by quantity.
/// </summary>
public partial class GuildBankItem
{
    public static class Type
    {
        public const int Item = (int)Const.ProductType.Item;
        public const int Character = (int)Const.ProductType.Character;
        public const int Gear = (int)Const.ProductType.Gear;
        public const int Manufacture = (int)Const.ProductType.Item;
    }
}
