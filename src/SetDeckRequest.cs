/*
 * Request body holding each deck's character id array from the squad model, serialized under the
 * key "decks"; the arrays are shared with the model, not cloned.
 */
using Pathfinding.Serialization.JsonFx;

public class SetDeckRequest
{
    public SetDeckRequest(SquadSceneModel model)
    {
        Decks = new int[model.Decks.Length][];
        for (int i = 0; i < model.Decks.Length; i++)
        {
            Decks[i] = model.Decks[i].CharacterIds;
        }
    }

    [JsonName("decks")]
    public int[][] Decks { get; private set; }
}
