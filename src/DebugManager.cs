/*
 * When the singleton wakes, it loads the DebugPanel prefab from Resources and parents a copy under
 * itself at unit scale. If no prefab loads, nothing is created.
 */
using UnityEngine;
using BridaFen.MVP;

public class DebugManager : Singleton<DebugManager> 
{
	private static GameObject debugPanel;
	
	private void Awake()
	{
		GameObject prefab = Resources.Load("DebugPanel") as GameObject;
		if (prefab != null)
		{
			debugPanel = (GameObject)Instantiate(prefab);
			debugPanel.name = "DebugPanel";
			debugPanel.transform.SetParent(transform);
			debugPanel.transform.localScale= Vector3.one;
		}
	}
}
