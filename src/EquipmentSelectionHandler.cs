/// <summary>
/// Both actions default to doing nothing, so subclasses override only the ones they support.
/// </summary>
public abstract class EquipmentSelectionHandler : ISelectionHandler<EquipmentStats>
{
	protected EquipmentSelectionHandler()
	{
	}

	public virtual void Remove()
	{
	}
	
	public virtual void OnClick(EquipmentStats stats)
	{
	}
}
