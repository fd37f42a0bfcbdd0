/*
 * Feeds a reusable grid with item and line counts and supplies item objects by sort mode, index
 * and count.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IReusableGridModel
{
	int ItemCount { get; }
	int NumOfLines { get; }
	int NumOfAdditionalLinesToBalance { get; }
	
    IEnumerable<GameObject> GetItems(string sortMode, int index, int count);
	void RemoveItem(GameObject go);
}
