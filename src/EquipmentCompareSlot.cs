/*
 * Shows one item's thumbnail, loaded by product type and id, together with its name.
 */
using UnityEngine;

public class EquipmentCompareSlot : MonoBehaviour
{
	[SerializeField]
	private BBItemThumbnail thumbnail;	
	[SerializeField]
	private UILabel name;

	public void Init(EquipmentStats stats)
	{
		thumbnail.LoadThumbnail(stats.ProductType, stats.ID);
		name.text = stats.Name;
	}
}
