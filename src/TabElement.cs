/*
 * Tab content panel holding the index that TabComponent assigns and compares against.
 */
using System;
using UnityEngine;

public class TabElement : MonoBehaviour
{
	public int Index { get; private set; }

	public void Init(int index)
	{
		this.Index = index;
	}
}
