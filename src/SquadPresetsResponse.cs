/*
 * Maps a sync response holding squad preset slots keyed by string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BridaFen.Supernova.Client;


public class SquadPresetsResponse : SyncResponse
{
	[JsonProperty("slots")] public Dictionary<string, SquadPresetSlot> Slots	{ get; set; }

}
