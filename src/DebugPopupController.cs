/*
 * Fills the debug popup with one labeled row per runtime fact: gamer tag and id, versions,
 * environment, asset bundle references, texture memory and a count of visible renderers. Each row
 * is cloned from a prefab into a grid.
 */
using UnityEngine;
using System;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using ThriftMasterData;


public class DebugPopupController : BridaFen.SceneTransitionManager.PopupController
{
	public GameObject debugItemPrefab;
	public UIGrid debugItemContainer;
	
	private void Start ()
	{
		var gamer = BridaFen.Supernova.Client.ModelManager.Instance.Get<Gamer>();
		MasterData data = BridaFen.Supernova.Client.ModelManager.Instance.Get<MasterData>();
		
		// Draw calls
		int drawCalls = 0;
    	// The value labeled draw calls is the number of objects whose renderer is currently
    	// visible.
    	GameObject[] all = (GameObject[]) FindObjectsOfType(typeof(GameObject));
    	foreach (GameObject go in all) 
    	{
        	if (go.renderer) 
        	{
            	if (go.renderer.isVisible) 
                	drawCalls++;
        	}
    	}
		
		// Texture memory
		int textureMemory = 0;
		UnityEngine.Object[] textures = Resources.FindObjectsOfTypeAll(typeof(Texture));
		foreach (Texture texture in textures)
		{
			textureMemory += Profiler.GetRuntimeMemorySize(texture);		
		}
		
	
		var strings = new string[,]
		{
			{"GamerTag", gamer.GamerTag},
			{"GamerID", gamer.Id.ToString()},
    		{"Client Version", AppConfig.clientVersion},
     		{"Version", data.Version.ToString()},
			{"Enviroment", AppConfig.EnvString},
        	{"Asset Refs", Singleton<AssetBundleManager>.Instance.RefCount.ToString()},
			{"Texture Memory", BytesToStr(textureMemory)},
			{"Draw Calls", drawCalls.ToString()}
		};
		
		// GetUpperBound(0) is the last row index, hence <=. Each clone gets zero local position
		// and unit scale after parenting, and Reposition lays out the grid once every row exists.
		for (int i=0; i<=strings.GetUpperBound(0); i++)
		{
			var go = GameObject.Instantiate(debugItemPrefab) as GameObject;	
			go.transform.parent = debugItemContainer.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			var label = go.GetComponentInChildren<UILabel>();
			var name = strings[i,0];
			var value = strings[i, 1];
			var text = string.Format("{0}: {1} ", name, value);
			label.text = text;
		}
		
		debugItemContainer.Reposition();
	}
	
	/// <summary>
	/// Picks the unit from the base-1024 logarithm: for 1536 bytes, floor(log1024 1536) is 1 and
	/// 1536/1024 is 1.5, giving "1.5KB". Zero returns early because its logarithm is undefined, and
	/// a negative count is sized by its absolute value with the sign put back.
	/// </summary>
	public static string BytesToStr(long byteCount)       
    {         
        string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; 
        if (byteCount == 0)             
            return "0" + suf[0];         
        long bytes = Math.Abs(byteCount);         
        int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));         
        double num = Math.Round(bytes / Math.Pow(1024, place), 1);         
        return (Math.Sign(byteCount) * num).ToString() + suf[place];     
    }  
}
