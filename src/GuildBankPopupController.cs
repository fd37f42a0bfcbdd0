/*
 * Popup for choosing how many of one guild bank item to buy or donate. OnModelChanged fills the
 * count, sale amount, available quantity, name, rarity background and thumbnail from the model,
 * and shows the amber icon when donating or the gold icon when buying.
 */
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class GuildBankPopupController : PopupController<GuildBankPopupModel>
{
    [SerializeField]
    private Text _selectedCountText;

    [SerializeField]
    private Text _availableCountText;

    [SerializeField]
    private Text _saleAmountText;

    [SerializeField]
    private Text _itemNameText;

    [SerializeField]
    private Image _amberAmountImage;

    [SerializeField]
    private Image _goldAmountImage;

    [SerializeField]
    private ItemThumbnail _itemNameThumbnail;

    [SerializeField]
    private EquipmentBgComponent _equipmentBgComponent;

    private GuildBankPopupModel _model;

    protected override void OnModelChanged()
    {
        _model = this.sceneModel;

        var type = (Const.ProductType)_model.Item.ProductType;

        _selectedCountText.text = _model.SelectedCount.ToString();
        _saleAmountText.text = _model.SaleAmount.ToString();
        _availableCountText.text = _model.Item.QuantityAvailable.ToString();
        _itemNameText.text = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().GetProductName(type, _model.Item.ProductId);
        
        _equipmentBgComponent.SetRarityBg(type, _model.Item.ProductId);
        _itemNameThumbnail.LoadThumbnail(type, _model.Item.ProductId, Const.CharacterAssetType.Face);

        _amberAmountImage.gameObject.SetActive(_model.State == GuildBankModel.BankState.Donate);
        _goldAmountImage.gameObject.SetActive(_model.State == GuildBankModel.BankState.Buy);
    }

    /// <summary>
    /// Uses base.Close, not the overridden Close, so the cancel callback does not run; the select
    /// callback then gets the model with the chosen count.
    /// </summary>
    public void SelectClick()
    {
        base.Close();
        _model.Select();
    }

    /// <summary>
    /// Any other way of closing counts as a cancel, which zeroes the model's count before its
    /// cancel callback runs.
    /// </summary>
    public override void Close()
    {
        base.Close();
        _model.Cancel();
    }

    public void IncrementClick()
    {
        // The model clamps the new count, so the label may not change; the sale amount is re-read
        // because it depends on the count.
        _selectedCountText.text = _model.Increment().ToString();
        _saleAmountText.text = _model.SaleAmount.ToString();
    }

    public void DecrementClick()
    {
        _selectedCountText.text = _model.Decrement().ToString();
        _saleAmountText.text = _model.SaleAmount.ToString();
    }
}
