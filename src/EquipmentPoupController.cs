/*
 * Popup that shows one equipment item, optionally with a compared item, and up to two action
 * buttons taken from its model. Each button appears only when its action is set, and pressing one
 * closes the popup before running that action.
 */
using UnityEngine;
using UnityEngine.UI;

using BridaFen.MVP;

public class EquipmentPoupController : PopupController<EquipmentPopupModel>
{
	[SerializeField]
	private GameObject cellPrefab;

	[SerializeField]
	private Text leftButtonLabel;

	[SerializeField]
	private Text rightButtonLabel;

	[SerializeField]
	private Text title;

	[SerializeField]
	private BBButton leftButton;

	[SerializeField]
	private BBButton rightButton;

	[SerializeField]
	private VerticalLayoutGroup layout;

	private EquipmentPopupModel model;

	protected override void OnModelChanged()
	{
		model = sceneModel;
		title.text = model.Title;
		leftButton.gameObject.SetActive(model.LeftAction != null);
		rightButton.gameObject.SetActive(model.RightAction != null);
		// A null or empty text keeps the label's existing text.
		if (!string.IsNullOrEmpty(model.LeftText))
		{
			leftButtonLabel.text = model.LeftText;
		}
		if (!string.IsNullOrEmpty(model.RightText))
		{
			rightButtonLabel.text = model.RightText;
		}

		// Each cell is moved to the first position, so the main cell built second ends up above
		// the compare cell. The compare cell uses the main stats as its comparison and is skipped
		// when CompareEquipment is null.
		BuildCell(model.CompareEquipment, model.EquipmentStats, false, true);
		// The main cell shows an arrow only when there is an item to compare against.
		BuildCell(model.EquipmentStats, null, model.CompareEquipment != null, model.ShowCompareOnMain);
	}

	public void OnLeftButton()
	{
		Close();
		if (model.LeftAction != null)
		{
			model.LeftAction();
		}
	}

	public void OnRightButton()
	{
		Close();
		if (model.RightAction != null)
		{
			model.RightAction();
		}
	}

	void BuildCell(EquipmentStats stats, EquipmentStats compareStats, bool showArrow, bool showCompare)
	{
		if (stats != null)
		{
			GameObject newCell = Instantiate(cellPrefab) as GameObject;
			EquipmentPopupCell cell = newCell.GetComponent<EquipmentPopupCell>();
			cell.Init(stats, compareStats, showArrow, showCompare);
			newCell.transform.SetParent(layout.transform);
			newCell.transform.SetAsFirstSibling();
			// SetParent keeps world scale by default, so the local scale is reset to one under the
			// layout.
			newCell.transform.localScale = Vector3.one;
		}
	}
}
