using BridaFen.Common;
using LitJson;
using ThriftMasterData;

/// <summary>
/// 素材の詳細情報
/// </summary>
public class MaterialStats : EquipmentStats
{
    /// <summary>
    /// Master item row, set once in the id constructor.
    /// </summary>
    public Item Item
    {
        get; private set;
    }
    
    /// <summary>
    /// 所持数
    /// </summary>
    public int Quantity
    {
        get
        {
            // Read live from the current Gamer each time, so it follows later balance changes.
            Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();

            return gamer.ItemBalance(ID);
        }
    }
    
    /// <summary>
    /// Coinクリック可否
    /// </summary>
    public override bool IsClickable
    {
        get 
        { 
            MasterData md = SuperNovaModelManager.Instance.Get<MasterData>();
            // Clickable only when the item has a price entry in master data.
            MaterialPrice materialPrice = md.MaterialPrice.TryGetValue(ID);
            return materialPrice != null;
        }
    }

    /// <summary>
    /// ステータス参照可否
    /// </summary>
    public override bool SupportStats
    {
        get
        {
            return false;
        }
    }

    #region Constructor

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="itemId">アイテムId</param>
    public MaterialStats(int itemId) : base(itemId)
    {
        // The master row is looked up by id, whether or not the player owns the item.
        MasterData md = SuperNovaModelManager.Instance.Get<MasterData>();
        this.Item = md.Item.TryGetValue(itemId);

        Name = this.Item.Name;
        ProductType = Const.ProductType.Item;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="equipment">エンティティ</param>
    public MaterialStats(Gamer.Equipment equipment) : base(equipment)
    {
        // Logs only; the base state is left as set up from the equipment.
        Log.Error("Cannot Initialize MaterialStats with a Gamer.Equipment");
    }
    #endregion
}
