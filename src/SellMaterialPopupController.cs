/*
 * Lets the player choose how many units of a material to sell, with a live gold preview. The + and
 * - buttons repeat and speed up while held, driven by a coroutine. Every change goes through
 * SetSelectedQuantity, which clamps the count to between 0 and the owned quantity and refreshes
 * the labels. Only one quantity coroutine runs at a time, tracked in currentQuantityCoroutine.
 * Selling closes the popup and hands the material ID and count to the model's sellAction.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BridaFen.MVP;
using ThriftMasterData;
using BridaFen.Common;

public class SellMaterialPopupController : PopupController<SellMaterialPopupModel> {
	/// <summary>
	/// The first constant is the pause after the initial single step. The second is the interval
	/// between the repeated steps that follow.
	/// </summary>
	public const float INCREASE_FIRST_TICK_TIME = 0.3f;
	public const float INCREASE_TICK_TIME = 0.15f;

	/// <summary>
	/// One row of the acceleration table: how many units each tick adds, and the accumulated total
	/// past which the next row is used.
	/// </summary>
	class TickInfo
	{
		public int deltaQuantity;
		public int quantityTickThreshold;

		public TickInfo(int _deltaQuantity, int _quantityTickThreshold)
		{
			deltaQuantity = _deltaQuantity;
			quantityTickThreshold = _quantityTickThreshold;
		}
	}

	[SerializeField] private ItemThumbnail itemIcon;
	[SerializeField] private Text selectedQuantityLabel;
	[SerializeField] private Text goldQuantityLabel;
	[SerializeField] private Text materialQuantityLabel;
	[SerializeField] private Button sellButton;
	[SerializeField] private LongPressButton increaseButton;
	[SerializeField] private LongPressButton decreaseButton;

	[System.NonSerialized] private SellMaterialPopupModel model;
	[System.NonSerialized] private int selectedQuantity;
	[System.NonSerialized] private int goldConversionRate;
	[System.NonSerialized] private IEnumerator currentQuantityCoroutine;
	/// <summary>
	/// Records which button started the running coroutine, so releasing the other button leaves it
	/// running.
	/// </summary>
	[System.NonSerialized] private bool wasLastButtonQuantityIncrease = false;

	private TickInfo[] tickInfos = 
	{
		new TickInfo(1, 10),
		new TickInfo(2, 20),
		new TickInfo(5, 100),
		new TickInfo(10, 250)
	};

	protected override void OnModelChanged() {
		this.model = this.sceneModel;
		// The buttons only report press and release; the repetition comes from
		// QuantityChangeCoroutine.
		increaseButton.Init(triggerDelay: 0, updateInterval: 0.1f, onTrigger: null, onPress: OnIncreaseButtonDown, onRelease: OnIncreaseButtonUp, triggerOnce: true, skipTimeValidation: true);
		decreaseButton.Init(triggerDelay: 0, updateInterval: 0.1f, onTrigger: null, onPress: OnDecreaseButtonDown, onRelease: OnDecreaseButtonUp, triggerOnce: true, skipTimeValidation: true);

		itemIcon.OnCompleteCb = (objectType, imageObject) => 
		{
			// The thumbnail may finish loading after this controller or the icon is destroyed, and
			// Unity's null check catches that.
			if (this == null || itemIcon == null) return;
			Extensions.SetLayerRecursively(itemIcon.gameObject, itemIcon.gameObject.layer);
		};
		itemIcon.LoadThumbnail (model.materialStats.ProductType, model.materialStats.ID, Const.CharacterAssetType.Face);
		string youHaveLabel = BBLocalization.Get ("sell_material_you_have", "You have {0}");
		materialQuantityLabel.text = string.Format(youHaveLabel, model.materialStats.Quantity.ToString());
		// Gold per unit comes from the material's master-data price, and the preview multiplies it
		// by the selected count.
		goldConversionRate = SuperNovaModelManager.Instance.Get<MasterData>().MaterialPrice.TryGetValue(model.materialStats.ID, null).GoldPrice;
		SetSelectedQuantity(0);
	}

	public void OnCancelButton() {
		this.Close();
	}

	public void OnSellButton() {
		// Close runs first; selectedQuantity is still read afterwards for the sell callback.
		this.Close();
		if(model.sellAction != null) {
			model.sellAction(model.materialStats.ID, selectedQuantity);
		}
	}

	private void SetSelectedQuantity(int _selectedQuantity)
	{
		// Clamping keeps the held buttons from going below zero or above the owned count, and a
		// count of zero disables selling.
		_selectedQuantity = Mathf.Clamp(_selectedQuantity, 0, model.materialStats.Quantity);
		selectedQuantity = _selectedQuantity;
		string selectedQuantityLabelText = BBLocalization.Get("sell_material_selected", "Selected {0}");
		selectedQuantityLabel.text = string.Format(selectedQuantityLabelText, selectedQuantity.ToString());
		string sellForGoldLabelText = BBLocalization.Get("sell_material_gold", "Sell for {0} gold");
		goldQuantityLabel.text = string.Format(sellForGoldLabelText, (selectedQuantity*goldConversionRate).ToString());
		sellButton.interactable = (selectedQuantity != 0);
	}

	public void OnSelectAll()
	{
		// Stops any held-button coroutine so it cannot move the count away from the full amount.
		CancelCurrentCoroutine();
		SetSelectedQuantity(model.materialStats.Quantity);
	}

	private void CancelCurrentCoroutine() {
		if(currentQuantityCoroutine != null) {
			StopCoroutine(currentQuantityCoroutine);
			currentQuantityCoroutine = null;
		}
	}

	/// <summary>
	/// A press steps once, waits 0.3 s, then steps every 0.15 s. With the table, the step is 1
	/// until the accumulated total reaches 11 (above 10). It is then 2 until 21, 5 until 101, and
	/// 10 from then on. The initial step is not counted in that total. The loop never ends on its
	/// own and must be stopped through CancelCurrentCoroutine.
	/// </summary>
	public IEnumerator QuantityChangeCoroutine(bool isIncrease)
	{
		int factor = isIncrease ? 1 : -1; //selects whether this will add or subtract sellable units

		SetSelectedQuantity(selectedQuantity + factor);
		yield return new WaitForSeconds(INCREASE_FIRST_TICK_TIME);

		int tickInfoIndex = 0;
		int accDelta = 0;

		while(true)
		{
			TickInfo tickInfo = tickInfos[tickInfoIndex];
			SetSelectedQuantity(selectedQuantity + factor * tickInfo.deltaQuantity);
			accDelta += tickInfo.deltaQuantity;
			if (accDelta > tickInfo.quantityTickThreshold)
			{
				// Clamping keeps the index on the last row once the fastest step is reached.
				tickInfoIndex = Mathf.Clamp(tickInfoIndex+1, 0, tickInfos.Length-1);
			}
			yield return new WaitForSeconds(INCREASE_TICK_TIME);
		}
	}

	public void OnIncreaseButtonDown()
	{
		// Any running coroutine is cancelled before the new one starts, so two loops never step
		// the count together.
		CancelCurrentCoroutine();
		wasLastButtonQuantityIncrease = true;
		currentQuantityCoroutine = QuantityChangeCoroutine(true);
		StartCoroutine(currentQuantityCoroutine);
	}
	
	public void OnDecreaseButtonDown()
	{
		CancelCurrentCoroutine();
		wasLastButtonQuantityIncrease = false;
		currentQuantityCoroutine = QuantityChangeCoroutine(false);
		StartCoroutine(currentQuantityCoroutine);
	}

	public void OnIncreaseButtonUp()
	{
		if(wasLastButtonQuantityIncrease)
		{
			CancelCurrentCoroutine();
		}
	}

	public void OnDecreaseButtonUp()
	{
		if(!wasLastButtonQuantityIncrease)
		{
			CancelCurrentCoroutine();
		}
	}
}
