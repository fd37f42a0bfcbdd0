/*
 * Adapts a number counter to one cooldown slot. Counter changes reach the owner's callback tagged
 * with this slot's index. Each proposed step is checked by the owner against the cost last passed
 * to UpdateView.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CooldownModController : MonoBehaviour
{
	[SerializeField] NumberCounter numberCounter;
	[SerializeField] GameObject costContainer;
	[SerializeField] Text costText;

	Action<int, int> onChange;
	Func<int, int, bool> validate;
	int index;
	int cooldownCost;

	public void Init(int currentNumber, int index, int lower, int upper, Func<int, int, bool> validate, Action<int, int> onChange)
	{
		this.onChange = onChange;
		this.validate = validate;
		this.index = index;
		numberCounter.Init(currentNumber,1, lower, upper, CounterValidate, OnCounterChange);

	}
	
	public void UpdateMod(int currentNumber, int lower, int upper)
	{
		numberCounter.UpdateValues(currentNumber, lower, upper);
	}

	public void UpdateView(int cooldownCost)
	{
		this.cooldownCost = cooldownCost;
		if (costContainer != null)
		{
			costContainer.SetActive(cooldownCost > 0);
		}
		if (costText != null)
		{
			costText.text = cooldownCost.ToString();
		}
		numberCounter.UpdateView();
	}
	
	public void OnCounterChange(int delta)
	{
		if (onChange != null)
		{
			onChange(index, delta);
		}
	}
	
	bool CounterValidate(int changeDelta)
	{
		// With no validator every step is allowed. Until UpdateView runs, the cost passed on is
		// zero.
		return validate == null || validate(changeDelta, cooldownCost);
	}
}
