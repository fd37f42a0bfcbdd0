/*
 * Pairs tab buttons with tab content panels by array index, and Init numbers both. A click
 * highlights only the matching button, shows only the matching panel, records it as the current
 * tab and passes the index to the callback.
 */
using System;
using UnityEngine;

public class TabComponent : MonoBehaviour
{
	public TabButton[] buttons;

	public TabElement[] tabs;

	private Action<int> clickCallback;

	private int currentTab;

	public void Init(int defaultTabIndex, Action<int> clickCallback)
	{
		this.currentTab = defaultTabIndex;
		for (int i = 0; i < this.buttons.Length; i++)
		{
			this.buttons[i].Init(i, new Action<int>(this.OnButtonClick));
			this.buttons[i].SetHighlight(i == defaultTabIndex);
		}
		for (int j = 0; j < this.tabs.Length; j++)
		{
			this.tabs[j].Init(j);
			this.tabs[j].gameObject.SetActive(j == defaultTabIndex);
		}
		this.clickCallback = clickCallback;
	}

	public void SetLocks(bool isLocked)
	{
		for (int i = 0; i < this.buttons.Length; i++)
		{
			// The current tab stays usable: with currentTab 1 and isLocked true, buttons 0 and 2
			// lock and button 1 stays interactable.
			this.buttons[i].SetLock(isLocked && i != this.currentTab);
		}
	}

	private void OnButtonClick(int index)
	{
		this.currentTab = index;
		foreach (TabButton tabButton in this.buttons)
		{
			tabButton.SetHighlight(tabButton.Index == index);
		}
		foreach (TabElement tabElement in this.tabs)
		{
			tabElement.gameObject.SetActive(tabElement.Index == index);
		}
		if (this.clickCallback != null)
		{
			this.clickCallback(index);
		}
	}
}
