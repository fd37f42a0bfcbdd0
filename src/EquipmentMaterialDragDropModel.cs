/// <summary>
/// Drag payload wrapping one item; the remove drop area accepts only this type.
/// </summary>
public class EquipmentMaterialDragDropModel : IDragDropModel
{
    public EquipmentMaterialDragDropModel(EquipmentStats stats)
    {
        EquipmentStats = stats;
    }

    public EquipmentStats EquipmentStats
    {
        get;
        private set;
    }
}
