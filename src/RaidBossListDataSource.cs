/*
 * Feeds a one-column table view with one cell per raid boss in the given list, and every cell is
 * built from the same prefab. The table reads cell sizes and the reuse id from the prefab, creates
 * cells through InstantiateCell, then calls InitializeCell to bind a row's boss and the four
 * callbacks to the cell's RaidBossListItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaidBossListDataSource : IUITableViewDataSource
{
	public RaidBossListDataSource(List<RaidBossInstance> bosses, GameObject prefab, Action<RaidBossInstance> onAttack, Action<RaidBossInstance> onDetail, Action<RaidBossInstance> onReward, Action<RaidBossInstance> onRemove)
	{
		// The list is kept by reference, not copied, so changes the caller makes later show up in
		// rows and in the count.
		this.bosses = bosses;
		this.prefab = prefab;
		this.onAttack = onAttack;
		this.onDetail = onDetail;
		this.onReward = onReward;
		this.onRemove = onRemove;
	}

	public float GetCellWidth ()
	{
		return prefab.GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth;
	}

	public float GetCellHeightForRow (int row)
	{
		return prefab.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight;
	}

	public string GetReusableIdForRow (int row)
	{
		return prefab.name;
	}

	public void InitializeCell (int row, int index, Transform cell)
	{
		// The boss is picked by row, not index; a row past the end of the list throws.
		RaidBossListItem item = cell.GetComponent<RaidBossListItem>();
		item.Configure(bosses[row], onAttack, onDetail, onReward, onRemove);
	}

	public Transform InstantiateCell (int row, int index)
	{
		// The new cell is returned unparented and unconfigured; InitializeCell fills it
		// afterwards.
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		return go.transform;
	}

	public int NumberOfColumns { get { return 1; } }

	public int NumberOfCells { get { return bosses.Count; } }

	GameObject prefab;
	List<RaidBossInstance> bosses;

	Action<RaidBossInstance> onDetail;
	Action<RaidBossInstance> onAttack;
	Action<RaidBossInstance> onReward;
	Action<RaidBossInstance> onRemove;
}
