/*
 * Stores the global purchase-limit map it receives as a new GachaSync model, where
 * Gacha.IsSoldOutByGlobalLimit reads it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using BridaFen.Common;

public class GachaRefreshResponse : SyncResponse
{
	[JsonProperty("globalLimitedGachaInfo")]
	public Dictionary<string, GachaSync.GachaRefreshItem> GachaRefreshInfo
	{
		// Write-only, so it acts only when Json.NET sets it during deserialization; a null map
		// leaves the stored model untouched.
		set
		{
			if(value != null)
			{
				GachaSync gacha = new GachaSync();
				gacha.GachaRefreshInfo = value;
				SuperNovaModelManager.Instance.Set<GachaSync>(gacha);
			}
		}
	}
}
