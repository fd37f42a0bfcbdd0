/*
 * Keeps per-event attack and defence counts and win counts, in a dictionary keyed by the event id
 * converted to a string.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class UgsBase
{
	[JsonProperty("ugsEvents")] public Dictionary<string,UgsRecord> UgsEventRecords { get;set; }

	/// <summary>
	/// Creates the dictionary on first use and overwrites any existing record for the same event
	/// id.
	/// </summary>
	public void SetEventRecord(int eventId, UgsRecord record)
	{
		if (UgsEventRecords == null)
		{
			UgsEventRecords = new Dictionary<string,UgsRecord>();
		}
		UgsEventRecords[eventId.ToString()] = record;
	}
	
	public UgsRecord GetEventRecord(int eventId)
	{
		// Stays null when no dictionary has been set.
		UgsRecord ret = null;
		if (UgsEventRecords != null)
		{
			ret = UgsEventRecords.TryGetValue(eventId.ToString(),null);			
		}	
		return ret;
	}
}




public class UgsRecord
{
	[JsonProperty("atk")] public int AttackCount { get; set; }
	[JsonProperty("def")] public int DefenseCount { get; set; }
	[JsonProperty("atkWin")] public int AttackWinCount { get; set; }
	[JsonProperty("defWin")] public int DefenseWinCount { get; set; }

}
