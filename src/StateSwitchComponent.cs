/*
 * Makes a set of StateSwitchButton objects act as one radio group: a click selects only the
 * clicked button and passes its state value to the callback given to Init.
 */
using System;
using UnityEngine;

public class StateSwitchComponent : MonoBehaviour
{
	public StateSwitchButton[] buttons;

	private Action<int> clickCallback;

	public void Init(int defaultState, Action<int> clickCallback)
	{
		foreach (StateSwitchButton button in this.buttons)
		{
			button.Init(new Action<StateSwitchButton>(this.OnButtonClick));
			// Every button whose state equals defaultState starts selected; if none matches, none
			// is selected.
			button.SetSelected(button.state == defaultState);
		}
		this.clickCallback = clickCallback;
	}

	private void OnButtonClick(StateSwitchButton clickedButton)
	{
		foreach (StateSwitchButton stateSwitchButton in this.buttons)
		{
			stateSwitchButton.SetSelected(stateSwitchButton == clickedButton);
		}
		if (this.clickCallback != null)
		{
			this.clickCallback.Invoke(clickedButton.state);
		}
	}
}
