/*
 * Collects lightmap textures delivered to proxy components and appends them to the scene's global
 * lightmap list. Each proxy holds its texture from ProcessAsset until ApplyLightmaps, run on the
 * owning GameObject, places it at its mapIndex, appends the batch after the lightmaps already
 * active, and shifts the owner's renderer indices to match.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using BridaFen;

//  Loadables interface to connect loadables to gameobjects
public class LightmapProxy : BaseProxy<Texture2D>
{
	public Texture2D	content;		
	public int			mapIndex			= -1;
	
	//--------------------------------------------------------------------
	/// removes invalid entries of lightmap data, hooks all proxy data into the global lightmaps arrays
	public static void ApplyLightmaps(GameObject owner)
	{
		List<Texture2D> maps = new List<Texture2D>();
		LightmapProxy[] lm = owner.GetComponents<LightmapProxy>();
		foreach (LightmapProxy proxy in lm) {
			if (proxy.content == null)
				continue;
			if (proxy.mapIndex < 0)
				continue;
			// Pads with nulls so gaps are allowed: mapIndex 2 on an empty list yields [null, null,
			// texture].
			while (maps.Count <= proxy.mapIndex)
				maps.Add (null);
			maps[proxy.mapIndex] = proxy.content;
			proxy.content = null; // force a refresh next time...
		}
		Log.Info("LightmapProxy.ApplyLightmaps found {0} maps, there are currently {1} already active.", maps.Count, LightmapSettings.lightmaps.Length);
		if(maps.Count <= 0)
			return;
		
		// Example: with 3 active lightmaps and 2 new ones, the array grows to 5 and a renderer at
		// index 1 moves to index 4.
		int mapOffset = LightmapSettings.lightmaps.Length;
		var lmapdat = new UnityEngine.LightmapData[mapOffset+maps.Count];
		for (int i=0; i<mapOffset; ++i)
			lmapdat[i] = LightmapSettings.lightmaps[i];
		for (int i=0; i<maps.Count; ++i)
			lmapdat[i+mapOffset] = new UnityEngine.LightmapData { lightmapFar = maps[i] };
		LightmapSettings.lightmaps = lmapdat;
		
		foreach (Renderer renderer in owner.GetComponentsInChildren<Renderer>(true)) {
			if (renderer.lightmapIndex > -1)
				renderer.lightmapIndex += mapOffset;
		}
	}
	
	//------------------------------------------------------ Loadable Variables
	override protected void	ProcessAsset(Texture2D t, bool wasImmediate)
	{
		Log.Info("LightmapProxy was given texture for index " + mapIndex);
		content = t;
	}
	
	//------
	override protected void			ClearAsset()
	{
		content = null;
	}
}
