/*
 * Fills a gacha result cell for a non-character reward, choosing what to show by product type.
 * Gear and souls only feed their stats to the stats initializer. Items and in-app currency clear
 * the rarity and stats, hide the stats panel, and show an "amount name" label with a rarity
 * background and thumbnail. An item of inbox type also notes that it was stored in gifts.
 */
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

public class GachaResultItemInitializer : MonoBehaviour
{
	public ItemThumbnail thumbnail;
	public RarityComponent rarityComponent;
	public Text nameLabel;
	public Text infoLabel;
	public EquipmentStatsInitializer statsInitializer;

	[SerializeField]
	private EquipmentBgComponent _equipmentBgComponent;

	/*
	TIPS : You may always need to extend this screen according to any sort of result.
	*/
	public void Setup(ExtraResult itemResult)
	{
		ThriftMasterData.MasterData masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();

		Const.ProductType type = itemResult.Type;

		// Cleared first, so only an inbox item ends up with info text; product types not in the
		// switch get nothing else.
		infoLabel.text = string.Empty;

		switch (itemResult.Type)
		{
			case Const.ProductType.Gear:
				{
					ExtraResult.GearContents gearContents = itemResult.GetContents<ExtraResult.GearContents>();
					GearStats gearStats = new GearStats(gearContents.GearId);
					statsInitializer.Initialize(gearStats);

					break;
				}
			case Const.ProductType.Soul:
				{
					ExtraResult.SoulContents soulContents = itemResult.GetContents<ExtraResult.SoulContents>();
					SoulStats soulStats = new SoulStats(soulContents.SoulId);
					statsInitializer.Initialize(soulStats);

					break;
				}

			case Const.ProductType.Item:
				{
					ExtraResult.ItemContents itemContents = itemResult.GetContents<ExtraResult.ItemContents>();

					rarityComponent.Init(0, 0);
					statsInitializer.Initialize(null);
					statsInitializer.gameObject.SetActive(false);

					nameLabel.gameObject.SetActive(true);
					nameLabel.text = itemContents.EarnValue + " " + masterData.GetProductName(type, itemContents.ItemId);
					_equipmentBgComponent.SetRarityBg(type, itemContents.ItemId);

					thumbnail.LoadThumbnail(type, itemContents.ItemId, Const.CharacterAssetType.Face);

					// Both sides are upper-cased, so the match on the item type string ignores
					// case.
					if (itemContents.Type.ToUpper() == Const.GetItemType.Inbox.ToString().ToUpper())
					{
						infoLabel.text = BBLocalization.Get("ui_stored_in_gifts");
					}

					break;
				}

			case Const.ProductType.InAppCurrency:
				{
					rarityComponent.Init(0, 0);
					statsInitializer.Initialize(null);
					ExtraResult.ASCContents currencyContents = itemResult.GetContents<ExtraResult.ASCContents>();
					statsInitializer.gameObject.SetActive(false);

					nameLabel.gameObject.SetActive(true);
					nameLabel.text = currencyContents.EarnValue + " " + masterData.GetProductName(type, currencyContents.CurrencyId);

					_equipmentBgComponent.SetRarityBg(type, currencyContents.CurrencyId);

					thumbnail.LoadThumbnail(type, currencyContents.CurrencyId, Const.CharacterAssetType.Face);
					break;
				}
		}
	}
}
