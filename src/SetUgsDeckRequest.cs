/*
 * Builds the deck-save payload from a squad model. The character id arrays go under one JSON key,
 * and each deck's cooldown and behavior mods go under another at the same index. Entries for decks
 * that are not UgsDeck stay null.
 */
using LitJson;
using Newtonsoft.Json;

public class SetUgsDeckRequest  {

    public SetUgsDeckRequest(SquadModel model)
    {
        Decks = model.Decks.GetCharacterArray();
        Mods = new UgsDeckMods[Decks.Length];
        for (var i = 0; i < Mods.Length; i++)
        {
            var deck = model.Decks.GetDeck(i) as UgsDeck;
            if (deck != null)
            {
                Mods[i] = new UgsDeckMods();
                Mods[i].cooldownMod = deck.CooldownMod;
                Mods[i].behaviorMod = deck.BehaviorMod;
            }
        }

        
    }

    [JsonProperty("decks")]
    public int[][] Decks { get; private set; }
    [JsonProperty("deck_mods")]
    public UgsDeckMods[] Mods { get; private set; }

    public class UgsDeckMods
    {
        public UgsDeckMods()
        {
            // Five zeroed cooldown slots are the default, and the request constructor replaces
            // them with the deck's own array.
            cooldownMod = new int[5];
            behaviorMod = 0;//default
        }
        [JsonProperty("cooldownMod")]
        public int[] cooldownMod { get; set; }
        [JsonProperty("behaviorMod")]
        public int behaviorMod { get; set; }
    }
}
