/*
 * Asks whether to spend currency to continue. It shows the balance and the cost with a pluralized
 * currency label, and it closes before running the confirm or cancel callback. The back button
 * counts as cancel.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

public class ContinuePopupController : PopupController<ContinuePopupModel>
{
	public Text balanceText;
	public Text balanceCurrency;
	public Text costText;
	public Text costCurrency;
	protected ContinuePopupModel model;

	protected override void OnModelChanged()
	{
		model = sceneModel;
		balanceText.text = model.Balance.ToString();
		balanceCurrency.text = GetCurrencyText(model.Balance) + ":";
		costText.text = model.Cost.ToString();
		costCurrency.text = GetCurrencyText(model.Cost);
	}

	public virtual void OnLeftButton()
	{
		Close();
		if (model.CancelAction != null)
		{
			model.CancelAction();
		}
	}

	public virtual void OnRightButton()
	{
		Close();
		if (model.ConfirmAction != null)
		{
			model.ConfirmAction();
		}
	}

	public override void OnBackButton()
	{
		OnLeftButton();
	}

	private string GetCurrencyText(int number)
	{
		// Appends s only when the number exceeds 1: 0 and 1 give the bare localized word, and 2
		// gives the word plus s.
		return string.Format("{0}{1}", BBLocalization.Get("ui_blood_sigil"), number <= 1 ? string.Empty : "s");
	}
}
