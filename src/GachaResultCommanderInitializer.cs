/*
 * Fills a gacha result cell for a character with its stats, face thumbnail, an info line and an
 * optional featured badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaResultCommanderInitializer : MonoBehaviour
{
	[SerializeField]
	ItemThumbnail itemThumbnail;
	[SerializeField]
	CharacterInfoInitializer infoInitializer;
	[SerializeField]
	Text infoLabel;
	[SerializeField]
	GameObject featuredObj;
	[SerializeField]
	Text featuredLabel;

	public void SetupCell(CharacterStats stats, string infoText, bool isFeatured = false, string featuredText = null)
	{
		infoInitializer.Initialize(stats);

		itemThumbnail.LoadThumbnail(Const.ProductType.Character, stats.Id, Const.CharacterAssetType.Face);
		infoLabel.text = infoText;

		featuredObj.SetActive(isFeatured);
		// A null or empty featuredText keeps the label's previous text.
		if (!string.IsNullOrEmpty(featuredText))
		{
			featuredLabel.text = featuredText;
		}
	}
}
