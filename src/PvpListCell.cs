/*
 * Draws one tier row in the PvP tier list. Initialize sets the title, banner, lock and cleared
 * markers, star count and colour, and race boosts, and it stores the tier and the click callback.
 * OnItemClick later reports that stored tier to the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class PvpListCell : MonoBehaviour
{
	public Text titleText;

	public GameObject clearedObject;

	public GameObject lockedObject;

	public GameObject unlockedObject;

	public GameObject[] starObjects;

	public ImageProxy imageProxy;

	public Button button;

	public RaceMatchBoostComponent raceMatchBoosts;

	private int Tier;

	private System.Action<int> bms;

	/// <summary>
	/// The accessors lock on the instance while combining delegates. Initialize assigns bms
	/// directly, which replaces any handler added through this event.
	/// </summary>
	public event System.Action<int> OnItemClicked
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		add
		{
			bms += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		remove
		{
			bms -= value;
		}
	}

	public void OnItemClick()
	{
		if (bms != null)
		{
			bms(Tier);
		}
	}

	public void Initialize(bool unlocked, bool cleared, string title, int tier, int stars, ThriftMasterData.EventPvpBoost raceBoosts, System.Action<int> action)
	{
		Tier = tier;
		titleText.text = title;
		// A tier of 0 or below keeps the current banner image.
		if (tier > 0)
		{
			imageProxy.ChangeAsset(AssetPath.GetLeagueBannerPath(tier));
		}
		// Unity's bool conversion on these objects skips any reference left unassigned.
		if (clearedObject)
		{
			clearedObject.SetActive(cleared);
		}
		if (lockedObject)
		{
			lockedObject.SetActive(!unlocked);
		}
		if (unlockedObject)
		{
			unlockedObject.SetActive(unlocked);
		}
		button.enabled = unlocked;
		ThriftMasterData.MasterData masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
		if (tier > 0 && tier <= masterData.PvpTier.Count)
		{
			System.Collections.Generic.List<int> iconColor = masterData.PvpTier[tier].IconColor;
			// IconColor holds channels in the 0–255 range, and dividing by 255 converts them to
			// Unity's 0–1 range; for example 255, 128, 0 gives about (1, 0.5, 0).
			Color color = new Color((float)iconColor[0] / 255f, (float)iconColor[1] / 255f, (float)iconColor[2] / 255f);
			for (int i = 0; i < starObjects.Length; i++)
			{
				// Example: stars 3 shows the first three star objects and hides the rest, and all
				// of them get the tier colour.
				starObjects[i].SetActive(i < stars);
				starObjects[i].GetComponent<Image>().color = color;
			}
		}
		raceMatchBoosts.BuildRaceBoosts(raceBoosts);
		bms = action;
	}
}
