/*
 * Shows one equipment entry in a UI slot. Init stores the stats, index and click callback, then
 * shows the face thumbnail, or clears the slot when stats is null. Clicks hand the stored stats
 * and index back to the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentSlot : MonoBehaviour {
	public ItemThumbnail thumbnail;
	public Text equipText;
	public CanvasGroup panel;

	[SerializeField] private EquipmentBgComponent equipmentBgComponent;
	[SerializeField] private GameObject missingText;

	int index = -1;
	EquipmentStats stats;
	System.Action<EquipmentStats, int> onClick;
	bool _showEquipText;

	public void Init(EquipmentStats stats, int index, bool showEquipText, System.Action<EquipmentStats, int> onClick) {
		equipmentBgComponent.SetRarityBg(stats);

		this.stats = stats;
		this.onClick = onClick;
		this.index = index;
		_showEquipText = showEquipText;

		ShowEquipment();
	}

	private void ShowEquipment() {
		if (stats != null) {
			thumbnail.LoadThumbnail(stats.ProductType, stats.ID, Const.CharacterAssetType.Face);
			equipText.gameObject.SetActive(false);
			if (missingText != null) {
				// The missing marker appears only for stats whose UUID is 0.
				missingText.SetActive(stats.UUID == 0);
			}
		} else {
			Reset();
		}
	}

	public void OnClick() {
		if (onClick != null)
			onClick(stats, index);
	}

	public void SetAlpha(float alpha) {
		panel.alpha = alpha;
		// Only an alpha of exactly 0 blocks interaction, so a panel at 0.01 stays clickable.
		panel.interactable = alpha == 0 ? false : true;
	}

	public void Reset() {
		// After Reset, OnClick still fires with null stats and the old index.
		stats = null;
		BBUtils.DestroyAllChildren(thumbnail.gameObject);
		equipText.gameObject.SetActive(_showEquipText);
		if (missingText != null) {
			missingText.SetActive(false);
		}
	}
}
