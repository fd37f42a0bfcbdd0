using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of sourceObject kept under objectsContainer for reuse. Up to the pool size of returned
/// copies are kept; copies returned beyond that are destroyed.
/// </summary>
public class GameObjectPool
{
	public Transform objectsContainer;
	public GameObject sourceObject;
	/// <summary>
	/// When set, Get hands out active objects; otherwise they come inactive.
	/// </summary>
	public bool autoTurnOnOnReturn = true;

	private readonly int size;
	private readonly Stack<GameObject> idle = new Stack<GameObject>();

	public GameObjectPool(int size)
	{
		this.size = size;
	}

	public GameObject Get()
	{
		GameObject go = null;
		while (go == null && idle.Count > 0)
		{
			go = idle.Pop();
		}
		if (go == null)
		{
			go = (GameObject)Object.Instantiate(sourceObject);
			go.SetActive(false);
			go.transform.SetParent(objectsContainer, false);
		}
		if (autoTurnOnOnReturn)
		{
			go.SetActive(true);
		}
		return go;
	}

	public void Return(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		if (idle.Count >= size)
		{
			Object.Destroy(go);
			return;
		}
		go.SetActive(false);
		go.transform.SetParent(objectsContainer, false);
		idle.Push(go);
	}
}
