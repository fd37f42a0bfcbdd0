/// <summary>
/// What a drag carries from a Draggable to the Droppable it is dropped on.
/// </summary>
public interface IDragDropModel
{
}
