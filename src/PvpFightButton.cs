/*
 * Wraps a fight button that keeps the energy cost given to Init and passes that cost back to the
 * click callback. The cost label and the icon are shown only when the cost is above zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PvpFightButton : MonoBehaviour
{
	[SerializeField]
	private BBButton button;

	[SerializeField]
	private Image icon;

	[SerializeField]
	private Text energyCostText;

	[SerializeField]
	private Text timerText;

	private int _energyCost;

	private Action<int> _onClick;

	public void Init(int energyCost, Action<int> onClick)
	{
		_energyCost = energyCost;
		_onClick = onClick;
		energyCostText.text = _energyCost.ToString();
		energyCostText.gameObject.SetActive(_energyCost > 0);
		icon.gameObject.SetActive(_energyCost > 0);
	}

	public void SetTimerText(string text)
	{
		timerText.text = text;
	}

	public void SetInteractable(bool isInteractable)
	{
		button.interactable = isInteractable;
	}

	/// <summary>
	/// Does nothing until Init has supplied a callback.
	/// </summary>
	public void OnClick()
	{
		if (_onClick != null)
		{
			_onClick(_energyCost);
		}
	}
}
