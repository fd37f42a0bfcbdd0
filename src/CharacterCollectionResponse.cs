/*
 * Server response listing owned character ids; GetCollectionState casts 0 for an absent id and 1
 * for a present one.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ThriftMasterData;

public class CharacterCollectionResponse : SyncResponse
{
	[JsonProperty("characterIds")]
	public List<int> AllCharactersOwned { get; set; }

	public Const.CharacterCollectionState GetCollectionState(int characterId)
	{
		return (Const.CharacterCollectionState)(AllCharactersOwned.IndexOf(characterId) < 0 ? 0 : 1);
	}
}
