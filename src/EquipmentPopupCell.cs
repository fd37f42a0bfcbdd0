using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One piece of equipment in the equipment popup, with its stats and, when comparing, the change
/// from the piece it would replace.
/// </summary>
public class EquipmentPopupCell : MonoBehaviour
{
	[SerializeField]
	private ItemThumbnail thumbnail;

	[SerializeField]
	private Text nameLabel;

	[SerializeField]
	private Text statsLabel;

	[SerializeField]
	private GameObject arrow;

	public void Init(EquipmentStats stats, EquipmentStats compareStats, bool showArrow, bool showCompare)
	{
		thumbnail.LoadThumbnail(stats.ProductType, stats.ID);
		nameLabel.text = stats.Name;
		arrow.SetActive(showArrow);

		// Compared with the piece it replaces, e.g. 120 against 100 shows "120 (+20)".
		var text = stats.TotalStats.ToString();
		if (showCompare && compareStats != null)
		{
			var diff = stats.TotalStats - compareStats.TotalStats;
			text += string.Format(" ({0}{1})", diff >= 0 ? "+" : string.Empty, diff);
		}
		statsLabel.text = text;
	}
}
