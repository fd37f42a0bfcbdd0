/*
 * Fills an equipment card from EquipmentStats with the four stats as whole numbers, the name, a
 * rarity background, the rarity display and the thumbnail. Null stats instead hide the rarity and
 * the new label and clear the background.
 */
using UnityEngine;
using UnityEngine.UI; 

public class EquipmentStatsInitializer : MonoBehaviour
{
	public Text displayName;
	public Text hitpoints;
	public Text attack;
	public Text wisdom;
	public Text defense;
	public GameObject newLabel;
	public ItemThumbnail thumbnail;
	public RarityComponent rarityContainer;

	[SerializeField]
	private EquipmentBgComponent _equipmentBgComponent = null;

	public void Initialize(EquipmentStats stats)
	{
		if (stats == null)
		{
			HideUI();
			return;
		}

		rarityContainer.gameObject.SetActive(true);
		if (newLabel != null)
		{
			newLabel.SetActive(true);
		}	
				
		// "F00" prints no decimal places, so a value of 12.6 would show as 13.
		hitpoints.text = stats.Hp.ToString("F00");
		attack.text = stats.Attack.ToString("F00");
		wisdom.text = stats.Wisdom.ToString("F00");
		defense.text = stats.Defense.ToString("F00");
        displayName.text = stats.Name;
        _equipmentBgComponent.SetRarityBg(stats.Rarity);
        thumbnail.LoadThumbnail(stats.ProductType, stats.ID);
        ShowRarity(stats.Rarity);
	}

	private void HideUI()
	{
		// Resets rarity to 0 before hiding it; the text fields and thumbnail keep their last
		// values.
		rarityContainer.Init(0, 0);
		rarityContainer.gameObject.SetActive(false);
		if (newLabel != null)
		{
			newLabel.SetActive(false);
		}
		_equipmentBgComponent.Clear();
	}

	public void ShowRarity(int rarity)
	{
		rarityContainer.Init(rarity,0);
	}

} 
