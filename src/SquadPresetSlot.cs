/*
 * Maps a saved squad preset, made of squads of commanders whose equipment is keyed by integer, and
 * converts it into a gamer deck.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BridaFen.Supernova.Client;


public class SquadPresetSlot 
{
	public class SquadContent 
	{
		public class CharacterContent 
		{
			public class EquipmentContent 
			{
				[JsonProperty("type")] public int								Type									{ get; set; }
				[JsonProperty("dmId")] public int								EquipmentId								{ get; set; }
				[JsonProperty("uuid")] public int								UUID									{ get; set; }
			}

			[JsonProperty("commanderDmId")] public int							CharacterId								{ get; set; }
			[JsonProperty("equipment")] public Dictionary<int,EquipmentContent>	Equipment								{ get; set; }
		}

		[JsonProperty("commanders")] public CharacterContent[]					Characters								;
	}


	[JsonProperty("squads")] public SquadContent[]								Squads									{ get; set; }


	/// <summary>
	/// Always builds exactly three decks keyed "1" to "3", and squads past the third are ignored.
	/// For example, two squads fill "1" and "2", and "3" is built from null before ShiftDecksLeft
	/// runs.
	/// </summary>
	public SquadPresetGamerDeck ParseToDeck() 
	{
		Dictionary<string,SquadPresetDeck> decks = new Dictionary<string,SquadPresetDeck>();
		for (int i = 0; i < 3; i++) 
		{
			decks.Add((i + 1).ToString(), new SquadPresetDeck(i < Squads.Length ? Squads[i] : null));
		}
		SquadPresetGamerDeck ret	= new SquadPresetGamerDeck(decks);
		ret.ShiftDecksLeft();
		return ret;
	}
}
