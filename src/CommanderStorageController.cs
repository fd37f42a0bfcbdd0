/*
 * Shows storage actions for one character id. An owned character gets the store button and an
 * owned marker. A character found only in storage gets the restore button and a stored marker.
 * Neither case leaves everything hidden.
 */
using UnityEngine;
using BridaFen.Common;
using ThriftMasterData;
using UnityEngine.UI;

public class CommanderStorageController : MonoBehaviour 
{
	[SerializeField] private BBButton restoreButton;
	[SerializeField] private BBButton storeButton;
	[SerializeField] private GameObject alreadyStoredObject;
	[SerializeField] private GameObject currentlyOwnedObject;
	[SerializeField] private Text storeCost;
	
	public void HideAll()
	{
		restoreButton.gameObject.SetActive(false);
		storeButton.gameObject.SetActive(false);
		alreadyStoredObject.SetActive(false);
		currentlyOwnedObject.SetActive(false);
	}

	public void UpdateUI(int charId)
	{
		HideAll();

		bool characterInStats = SuperNovaModelManager.Instance.Get<Gamer>().GamerCharacterForId(charId) != null;
		bool characterInStorage = SuperNovaModelManager.Instance.Get<GamerCharacterStorage>().GetCharacter(charId) != null;
		// Ownership is checked first, so a character present in both places is treated as owned.
		if (characterInStats) 
		{
			storeButton.gameObject.SetActive(true);
			currentlyOwnedObject.SetActive(true);
		}
		else if (characterInStorage) 
		{
			alreadyStoredObject.SetActive(true);
			restoreButton.gameObject.SetActive(true);
		}

		// The cost label is set in every case, from the key-value entry, or 10000 if the entry is
		// absent.
		storeCost.text = KeyValue.GetIntValue("commander_storage_gold_cost", 10000).ToString();
	}

}
