using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The squad's behaviour switch (aggressive or free) in the tactics edit mode: turning it on costs
/// points and is refused when the owner's check fails; turning it off is always allowed.
/// </summary>
public class BehaviorModController : MonoBehaviour
{
	[SerializeField] Toggle toggle;
	[SerializeField] Text costText;

	Func<bool> validate;
	Action<bool> onChange;

	public void Init(int cost, bool isAggressive, Func<bool> validate, Action<bool> onChange)
	{
		this.validate = validate;
		this.onChange = onChange;
		if (costText != null)
		{
			costText.text = cost.ToString();
		}
		UpdateMod(isAggressive);
	}

	public void SetActive(bool active)
	{
		toggle.interactable = active;
	}

	public void UpdateMod(bool isAggressive)
	{
		toggle.isOn = isAggressive;
	}

	/// <summary>The switch's click: the new state goes to the owner unless its cost is refused.</summary>
	public void OnToggleClick()
	{
		bool aggressive = !toggle.isOn;
		if (aggressive && validate != null && !validate())
		{
			return;
		}
		toggle.isOn = aggressive;
		if (onChange != null)
		{
			onChange(aggressive);
		}
	}
}
