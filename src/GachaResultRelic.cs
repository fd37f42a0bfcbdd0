/*
 * Configures one gacha extra-result entry by product type. Gear entries remove themselves, souls
 * show stats of the player's owned soul, and items and currency show "amount name" text with a
 * thumbnail and rarity 0. Any other type leaves the entry unchanged.
 */
using UnityEngine;
using BridaFen.Supernova.Client;
using ThriftMasterData;

public class GachaResultRelic : MonoBehaviour
{
    public BBItemThumbnail thumbnail;
    public UILabel name;
    public EquipmentStatsInitializer statsInitializer;
    public GameObject statsContainer;

    public void Setup(ExtraResult itemResult)
    {
        MasterData masterData = ModelManager.Instance.Get<MasterData>();

        switch (itemResult.Type)
        {
            case Const.ProductType.Gear:
                // Unparenting first takes the object out of its parent at once, since Unity's
                // Destroy only removes it at the end of the frame.
                transform.parent = null;
                Destroy(gameObject);
                break;

            case Const.ProductType.Soul:
                ExtraResult.SoulContents soulContents = itemResult.GetContents<ExtraResult.SoulContents>();
                System.Collections.Generic.Dictionary<string, Gamer.Equipment> souls = ModelManager.Instance.Get<Gamer>().Souls;
                statsContainer.SetActive(true);
                // The soul is looked up by its UUID string in the player's Souls, so that key must
                // already exist there.
                SoulStats stats = new SoulStats(souls[soulContents.Uuid.ToString()]);
                statsInitializer.Initialize(stats);
                break;

            case Const.ProductType.Item:
                ExtraResult.ItemContents itemContents = itemResult.GetContents<ExtraResult.ItemContents>();
                // EarnValue 500 gives "500 " followed by the item's product name from master data.
                name.text = itemContents.EarnValue.ToString() + " " + masterData.GetProductName(Const.ProductType.Item, itemContents.ItemId);
                thumbnail.LoadThumbnail(Const.ProductType.Item, itemContents.ItemId);
                // Items and currency have no rarity of their own, so 0 is shown.
                statsInitializer.ShowRarity(0);
                break;

            case Const.ProductType.InAppCurrency:
                ExtraResult.ASCContents ascContents = itemResult.GetContents<ExtraResult.ASCContents>();
                name.text = ascContents.EarnValue.ToString() + " " + masterData.GetProductName(Const.ProductType.InAppCurrency, ascContents.CurrencyId);
                thumbnail.LoadThumbnail(Const.ProductType.InAppCurrency, ascContents.CurrencyId);
                statsInitializer.ShowRarity(0);
                break;
        }
    }
}
