/// <summary>
/// Wraps one CharacterStats, set once at construction, as an IDragDropModel.
/// </summary>
public class CommanderDragDropModel : IDragDropModel
{
    public CommanderDragDropModel(CharacterStats stats)
    {
        CharacterStats = stats;
    }

    public CharacterStats CharacterStats { get; private set; }
}
