/*
 * Shows one star per rarity level from a fixed set of star objects and, when the character can
 * evolve, places a copy of the empty-star template at the first hidden star. Each call destroys
 * the previous copy first, so at most one exists.
 */
using UnityEngine;

public class CharacterRarityContainer: MonoBehaviour
{
	public GameObject[] stars;
	public GameObject emptyStar;

	private GameObject evolveStar;

	public void SetRarity(int rarity, bool canEvolve)
	{
		int firstInactive = -1;

		if(evolveStar != null)
		{
			Destroy(evolveStar);
			evolveStar = null;
		}

		for(int i = 0; i < stars.Length; ++i)
		{
			stars[i].SetActive(i < rarity);

			// With five stars, rarity 3 shows indices 0 to 2 and picks 3; rarity 5 or more leaves
			// no slot, so no empty star is added.
			if(i >= rarity && firstInactive < 0)
			{
				firstInactive = i;
			}
		}

		if(firstInactive >= 0)
		{
			if(canEvolve)
			{
				evolveStar = Instantiate(emptyStar) as GameObject;

				GameObject starSource = stars[firstInactive];

				evolveStar.transform.parent = starSource.transform.parent;
				evolveStar.transform.localPosition = starSource.transform.localPosition;
				evolveStar.transform.localScale = starSource.transform.localScale;

				evolveStar.SetActive(true);
			}
		}
	}
}
