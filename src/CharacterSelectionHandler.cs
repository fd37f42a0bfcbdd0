/// <summary>
/// Base selection handler for character stats; Remove and OnClick do nothing until a subclass
/// overrides them.
/// </summary>
public abstract class CharacterSelectionHandler : ISelectionHandler<CharacterStats>
{
    protected CharacterSelectionHandler()
    {
    }

    public virtual void Remove()
    {
    }

    public virtual void OnClick(CharacterStats stats)
    {
    }
}
