/*
 * Toggles a collection cell's four overlays from its collection state and three flags.
 */
using UnityEngine;
using ThriftMasterData;

public class CollectionItemController : MonoBehaviour
{
	[SerializeField] private GameObject notCollectedOverlay;
	[SerializeField] private GameObject storedOverlay;
	[SerializeField] private GameObject nowOwnedOverlay;
	[SerializeField] private GameObject featuredOverlay;

	public void UpdateUI(Const.CharacterCollectionState collectionState, bool isStored, bool isOwned, bool isFeatured)
	{
		notCollectedOverlay.SetActive(collectionState == Const.CharacterCollectionState.NotCollected);
		storedOverlay.SetActive(isStored);
		// Stored takes precedence: a stored character shows only the stored overlay, even when
		// isOwned is true.
		nowOwnedOverlay.SetActive(isStored ? false : isOwned);
		featuredOverlay.SetActive(isFeatured);
	}
}
