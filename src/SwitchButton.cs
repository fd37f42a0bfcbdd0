/*
 * Two-position toggle that moves the buttonSwitch knob between onPos and offPos. Changes made
 * through a click or Init go through the optional validation function first and then fire the
 * change callback. UpdateState sets the value and the view directly and skips both.
 */
using BridaFen.MVP;
using System;
using UnityEngine;

public class SwitchButton : MonoBehaviour
{
	[SerializeField]
	private RectTransform buttonSwitch;

	[SerializeField]
	private Vector2 onPos;

	[SerializeField]
	private Vector2 offPos;

	private bool _isOn;

	private Func<bool, bool> validateStateChange;

	private Action<bool> onStateChanged;

	private bool IsOn
	{
		get
		{
			return this._isOn;
		}
		set
		{
			this.ValidateAndChangeState(value);
		}
	}

	public void Init(bool defaultState, Func<bool, bool> validation, Action<bool> callback)
	{
		this.validateStateChange = validation;
		this.onStateChanged = callback;
		// Goes through validation, so a rejected default leaves _isOn false and the knob where it
		// was, while an accepted one fires the callback right away.
		this.IsOn = defaultState;
	}

	public void UpdateState(bool newState)
	{
		this._isOn = newState;
		this.UpdateView(this._isOn);
	}

	public void OnButtonClicked()
	{
		Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.OK, 0f);
		this.IsOn = !this._isOn;
	}

	private void ValidateAndChangeState(bool isOn)
	{
		if (this.validateStateChange != null)
		{
			if (this.validateStateChange(isOn))
			{
				this.ChangeState(isOn);
			}
		}
		else
		{
			this.ChangeState(isOn);
		}
	}

	private void ChangeState(bool isOn)
	{
		this._isOn = isOn;
		this.UpdateView(isOn);
		if (this.onStateChanged != null)
		{
			this.onStateChanged(isOn);
		}
	}

	private void UpdateView(bool isOn)
	{
		Vector2 v = (!isOn) ? this.offPos : this.onPos;
		this.buttonSwitch.anchoredPosition = v;
	}
}
