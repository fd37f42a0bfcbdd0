/*
 * A bank entry for one product, holding its type, id, quantities and equipment stats. Its display
 * name is looked up from master data once, at construction.
 */
using ThriftMasterData;
using BridaFen.Common;

public partial class GuildBankItem
{
    private string _productName;

    /// <summary>
    /// Instances made through this constructor have no ProductName.
    /// </summary>
    private GuildBankItem()
    {
    }
    
    public GuildBankItem(int productType, int productId)
    {
        ProductType = productType;
        ProductId = productId;

        // The int ProductType is cast to Const.ProductType for the lookup.
        _productName = SuperNovaModelManager.Instance.Get<MasterData>().GetProductName((Const.ProductType)ProductType, ProductId);
    }

    public string ProductName
    {
        get { return _productName; }
    }

    public int ProductType { get; set; }
    public int ProductId { get; set; }
    public int ProductUUID { get; set; }
    public int QuantityAvailable { get; set; }
    public int QuantitySelected { get; set; }
    public EquipmentStats Stats { get; set; }
}
