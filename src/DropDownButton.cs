/*
 * Builds a drop-down list from option strings, one DropDownCell per option under grid, and reports
 * the chosen index and string through onSelect. The list opens and closes by toggling grid's
 * GameObject. It closes after a selection, on app pause, and in Update when a touch begins while
 * neither the button nor a cell is the EventSystem's selected object. The button label shows the
 * selected cell's localized text.
 */
using BridaFen.MVP;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropDownButton : MonoBehaviour
{
	public VerticalLayoutGroup grid;
	public GameObject prefab;
	public Color selectedColor;
	public Color defaultColor;
	public Text text;

	event Action OnExpand;

	List<DropDownCell> cells;
	Action<int, string> selectItem;
	bool expanded = false;
	
	public void Init(List<string> options, string current, Action<int, string> onSelect, Action onExpand = null)
	{
		// Init can be called again: old cells are destroyed and the list is rebuilt.
		BBUtils.DestroyAllChildren(grid.gameObject);
		selectItem = onSelect;
		cells = new List<DropDownCell>();
		
		for (int i=0; i < options.Count; i++)
		{
			var option = options[i];
			var obj = Instantiate(prefab) as GameObject;
			obj.transform.SetParent(grid.transform);
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			
			var triggerButton = obj.GetComponent<DropDownCell>();
			if (triggerButton != null)
			{
				triggerButton.Init(i, option, OnItemSelected);
				
				// Case-insensitive, unlike SetActive's exact comparison; if no option matches, the
				// label keeps its earlier text.
				if (string.Compare(option, current, true) == 0)
				{
					triggerButton.ChangeColor(selectedColor);
					text.text = triggerButton.LocalizedContent;
				}
				
				cells.Add(triggerButton);
			}
		}
		
		// A null onExpand keeps the callback from an earlier Init.
		if (onExpand != null) {
			OnExpand = onExpand;
		}
		
		Expand(false);

		// With a single option there is no choice to make, so the whole button is hidden.
		if (options.Count == 1)
		{
			gameObject.SetActive(false);
		}
	}
	
	public void OnClick()
	{
		Expand(!expanded);
	}

	public void SetActive(string current)
	{
		for (int i = 0; i < cells.Count; i++)
		{
			if (cells[i].Content == current)
			{
				SetActiveIndex(i);
			}
		}
	}

	public void SetActiveIndex(int index)
	{
		for (int i = 0; i < cells.Count; i++)
		{
			cells[i].ChangeColor(defaultColor);
		}

		// Indexes cells, which has fewer entries than options if some prefab instance lacks a
		// DropDownCell; an index outside cells throws.
		cells[index].ChangeColor(selectedColor);
		text.text = cells[index].LocalizedContent;
	}
	
	private void OnItemSelected(DropDownCell cell)
	{
		HightLightCell(cell);
		Expand(false);
		text.text = cell.LocalizedContent;
		selectItem(cell.Index, cell.Content);
	}
	
	public void Expand(bool flag)
	{
		expanded = flag;
		grid.gameObject.SetActive(expanded);

		if (flag && OnExpand != null)
		{
			OnExpand();
		}
	}
	
	private void HightLightCell(DropDownCell cellToHighLight)
	{
		// Walks grid's children rather than cells, which gives the same result when every child is
		// a cell.
		foreach (var cell in grid.GetComponentsInChildren<DropDownCell>())
		{
			var color = (cell == cellToHighLight) ? selectedColor : defaultColor;
			cell.ChangeColor(color);
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) 
		{
			Expand(false);
		}
	}

	bool HasFocus()
	{
		var focused = false;
		if (EventSystem.current != null)
		{
			var current = EventSystem.current.currentSelectedGameObject;
			focused = (current == gameObject);
			if (!focused && cells != null)
			{
				foreach (var cell in cells)
				{
					if (cell != null && current == cell.gameObject)
					{
						focused = true;
						break;
					}
				}
			}
		}
		
		return focused;
	}

	bool HasTouch()
	{
		return Input.touchCount >= 1 && Input.GetTouch(0).phase == TouchPhase.Began;
	}

	void Update()
	{
		// When the object as an OnClick event, and in the event it invokes "Destroy"
		// The "OnExpand" will still be invoked in the next frame and cause NullReferenceException.

		if (this == null)
			return;

		// Closes the list on the first frame of a new touch unless focus is on this button or one
		// of its cells.
		var hasFocus = HasFocus();
		if (HasTouch() && !hasFocus)
		{
			Expand(false);
		}
	}
}
