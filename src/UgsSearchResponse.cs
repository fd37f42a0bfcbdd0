/*
 * Holds the opponent data returned by a UGS search, bound from JSON through the property names on
 * each member, including per-deck character lists and the opponent's UGS record.
 */
using BridaFen.Common;
using Newtonsoft.Json;
using System.Collections.Generic;
using ThriftMasterData;

public class UgsSearchResponse : SyncResponse
{
    public UgsSearchResponse()
    {
        
    }

    [JsonProperty("guildName")]
    public string GuildName { set; get; }

    [JsonProperty("guildIcon")]
    public int GuildIcon { set; get; }

    [JsonProperty("guildId")]
    public long GuildId { set; get; }

    [JsonProperty("nickname")]
    public string Nickname { set; get; }

    [JsonProperty("decks")]
    public Dictionary<string, UgsSearchDeckResponse> Decks { set; get; }

    [JsonProperty("opponentId")]
    public long OpponentId { set; get; }

    [JsonProperty("ugsDeckTier")]
    public int TierId
    {
        get
        {
            return Tier == null ? 0 : Tier.TierId;
        }
        set
        {
            Tier = UgsDeckTier.GetTierByTierId(value);
        }
    }

    public UgsDeckTier Tier { set; get; }

    [JsonProperty("ugs")]
    public GamerUgs OpponentUgs { set; get; }

    public Character GetFirstCharacterInDeck(string deckId)
    {
        // Returns null when the deck id is not found, otherwise that deck's first known character.
        var deckInfo = Decks.TryGetValue(deckId);
        return deckInfo == null ? null : deckInfo.GetFirstCharacter();
    }

    public class UgsSearchDeckResponse
    {
        public UgsSearchDeckResponse()
        {

        }

        [JsonProperty("characters")]
        public List<UgsSearchCharacterResponse> Characters { set; get; }

        /// <summary>
        /// Walks the list in order and stops at the first non-null entry whose id exists in master
        /// character data; unknown ids are skipped, and null comes back if none match.
        /// </summary>
        public Character GetFirstCharacter()
        {
            Character firstChar = null;
            foreach(UgsSearchCharacterResponse charResponse in Characters)
            {
                if(charResponse != null && SuperNovaModelManager.Instance.Get<MasterData>().Character.TryGetValue(charResponse.CharacterId, out firstChar))
                {
                    break;
                }
            }

            return firstChar;
        }
    }

    public class UgsSearchCharacterResponse
    {
        public UgsSearchCharacterResponse()
        {

        }

        [JsonProperty("characterId")]
        public int CharacterId { set; get; }

        [JsonProperty("xp")]
        public long Xp { set; get; }

        [JsonProperty("hp")]
        public int Hp { set; get; }
    }
}
