/*
 * Request body, serialized with Newtonsoft.Json, that sends a squad's decks as "decks" (character
 * id arrays) and "deck_mods" (each platoon deck's cooldown mods), both read from the model in the
 * constructor.
 */
using Newtonsoft.Json;

public class SetPlatoonDeckRequest
{

    public SetPlatoonDeckRequest(SquadModel model)
    {
        this.Decks = model.Decks.GetCharacterArray();
        // Mods has one entry per deck; an entry stays null when that deck is not a PlatoonDeck.
        // The cooldownMod array is the deck's own reference, so deck edits made before
        // serialization show in the request.
        this.Mods = new PlatoonDeckMods[Decks.Length];
        for (var i = 0; i < Mods.Length; ++i)
        {
            var deck = model.Decks.GetDeck(i) as PlatoonDeck;

            if (deck != null)
            {
                Mods[i] = new PlatoonDeckMods();
                Mods[i].cooldownMod = deck.CooldownMod;
            }
        }
    }

    [JsonProperty("decks")]
    public int[][] Decks
    {
        get ;
        private set ;
    }
    [JsonProperty("deck_mods")]
    public PlatoonDeckMods[] Mods
    {
        get;
        private set;
    }

    public class PlatoonDeckMods
    {
        [JsonProperty("cooldownMod")]
        public int[] cooldownMod
        {
            get;
            set;
        }

        public PlatoonDeckMods()
        {
            // Defaults to five zeros, the platoon deck size; the request constructor replaces it
            // with the deck's array.
            cooldownMod = new int[5];
        }
    }
}
