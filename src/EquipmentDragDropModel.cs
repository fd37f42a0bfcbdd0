/// <summary>
/// Drag payload wrapping one list item; the remove drop area rejects it.
/// </summary>
public class EquipmentDragDropModel : IDragDropModel
{
    public EquipmentDragDropModel(EquipmentStats stats)
    {
        EquipmentStats = stats;
    }

    public EquipmentStats EquipmentStats
    {
        get;
        private set;
    }
}
