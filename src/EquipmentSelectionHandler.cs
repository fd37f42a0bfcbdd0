using System.Collections.Generic;
using BridaFen.SceneTransitionManager;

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

	/// <summary>
	/// Unequips each piece, and pops the scene once when the last unequip completes.
	/// </summary>
	protected static void UnequipAndPopOnce(List<EquipmentStats> pieces)
	{
		int pending = pieces.Count;
		foreach (EquipmentStats stats in pieces)
		{
			EquipmentManager.Unequip(stats, () =>
			{
				pending--;
				if (pending == 0)
				{
					SceneTransitionManager.PopScene();
				}
			});
		}
	}
}
