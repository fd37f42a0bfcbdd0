/*
 * Base for responses whose gamer fields are not kept on the instance but written to, and read
 * from, the shared SuperNovaModelManager store.
 */
using UnityEngine;
using BridaFen.Supernova.Client;
using BridaFen.Common;
using ThriftMasterData;
using Newtonsoft.Json;

public class SyncResponse : JsonPatchUpdatable
{
	public GamerSync GamerSync 
	{ 
		set 
		{ 
			// Hands the value to the stored GamerSync's Sync method, then stores that same object
			// back.
			var gamerSync = SuperNovaModelManager.Instance.Get<GamerSync>();
			gamerSync.Sync(value);
			SuperNovaModelManager.Instance.Set<GamerSync>(gamerSync);
		}
		get 
		{
			return SuperNovaModelManager.Instance.Get<GamerSync>();
		}
	}

	public EventStatus EventStatus 
	{ 
		set 
		{ 
			SuperNovaModelManager.Instance.Set<EventStatus>(value);
		}
		get 
		{
			return SuperNovaModelManager.Instance.Get<EventStatus>();
		}
	}

	[JsonProperty("gamerUgs")] public GamerUgs GamerUgs 
	{ 
		set 
		{
			// A null value, such as an absent field, leaves the stored GamerUgs unchanged.
			if (value!=null)
			{
				SuperNovaModelManager.Instance.Set<GamerUgs>(value);
			}
		}
		get 
		{
			return SuperNovaModelManager.Instance.Get<GamerUgs>();
		}
	}
}
