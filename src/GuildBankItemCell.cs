/*
 * Shows one guild bank entry and forwards its selection toggles. Initialize stores the state and
 * item, shows the amber or gold price icon for Donate or Buy, and fills the quantity and price
 * text. It wires SelectItem so that each toggle calls onClick with this cell and the new selected
 * flag. Gear and character products draw through the equipment slot from their stats, while items
 * show a thumbnail and name from master data. Awake must run before Initialize, because Initialize
 * uses the components Awake caches.
 */
using System;
using ThriftMasterData;
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SelectItem))]
[RequireComponent(typeof(EquipmentSlotInitializer))]
public class GuildBankItemCell : MonoBehaviour
{
	[SerializeField] private Image _amberAmountImage;
	[SerializeField] private Image _goldAmountImage;
	[SerializeField] private Text _saleAmountText;
	[SerializeField] private Text _quantityText;
	[SerializeField] private GameObject _quantityParent;
	[SerializeField] private Text _itemNameText;
	[SerializeField] private ItemThumbnail _itemThumbnail;
	[SerializeField] private GameObject[] _productDisableObjects;

	private SelectItem _selectItem;

	public EquipmentSlotInitializer Slot { get; private set; }
	public GuildBankItem Item { get; private set; }
	public GuildBankModel.BankState State { get; private set; }

	public bool IsSelected
	{
		get { return _selectItem.IsSelected; }
		set { _selectItem.IsSelected = value; }
	}

	public bool Interactable
	{
		get { return _selectItem.Interactable; }
		set { _selectItem.Interactable = value; }
	}

	public int SaleAmount
	{
		get
		{
			// Any state other than Donate prices the product at its buy amount.
			return State != GuildBankModel.BankState.Donate ? 
				GuildBankTrade.GetBuyAmount(Item.ProductType, Item.ProductId) : GuildBankTrade.GetDonateAmount(Item.ProductType, Item.ProductId);
		}
	}
	
	private void Awake()
	{
		Slot = GetComponent<EquipmentSlotInitializer>();
		_selectItem = GetComponent<SelectItem>();
	}

	public void Initialize(GuildBankModel.BankState state, GuildBankItem bankItem, string sortMode, string filterMode, Action<GuildBankItemCell, bool> onClick, bool isSelected, bool interactable)
	{
		Item = bankItem;
		State = state;

		_amberAmountImage.enabled = State == GuildBankModel.BankState.Donate;
		_goldAmountImage.enabled = State == GuildBankModel.BankState.Buy;
		// Quantity shows only when buying, but item products turn it on in both states further
		// down.
		_quantityParent.SetActive(state == GuildBankModel.BankState.Buy);
		_quantityText.text = bankItem.QuantityAvailable.ToString();
		// SaleAmount reads State and Item, so both must be assigned above this line.
		_saleAmountText.text = SaleAmount.ToString();

		_selectItem.Initialize(true, isSelected, interactable, selected =>
		{
			if (onClick != null)
			{
				onClick(this, selected);
			}
		});

		// Product types other than Gear, Character and Item get no slot or thumbnail setup here.
		if ((bankItem.ProductType == (int)Const.ProductType.Gear) ||
		    (bankItem.ProductType == (int)Const.ProductType.Character))
		{
			Array.ForEach(_productDisableObjects, (obj) =>
			{
				obj.SetActive(true);
			});
			
			Slot.Initialize(bankItem.Stats, sortMode, filterMode, null);
		}
		else if (bankItem.ProductType == (int)Const.ProductType.Item)
		{
			Array.ForEach(_productDisableObjects, (obj) =>
			{
				obj.SetActive(false);
			});
			
			Slot.Initialize(null, sortMode, filterMode, null);

			// The name comes from the master item table indexed by ProductId, and the thumbnail
			// uses the face asset type.
			Item item = SuperNovaModelManager.Instance.Get<MasterData>().Item[bankItem.ProductId];
			_itemThumbnail.LoadThumbnail((Const.ProductType)bankItem.ProductType, bankItem.ProductId, Const.CharacterAssetType.Face);
			_itemNameText.text = item.Name;
			_quantityParent.SetActive(true);
		}
	}
}
