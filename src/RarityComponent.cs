/*
 * Rebuilds the star row by destroying the grid's children, then adding rarity full-star clones
 * followed by numberOfEvos empty-star clones.
 */
using UnityEngine;
using UnityEngine.UI;

public class RarityComponent : MonoBehaviour 
{
    [SerializeField] private GameObject fullStar;
    [SerializeField] private GameObject emptyStar;

    [SerializeField] private HorizontalLayoutGroup grid;

    public void Init(int rarity, int numberOfEvos)
    {
        for (int i=0;i < grid.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during the
            // loop and every old child is removed. The new stars are added afterwards and are not
            // affected.
            Destroy(grid.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < rarity; ++i)
        {
            GameObject fullObj = Instantiate(fullStar);
            fullObj.transform.SetParent(grid.transform);
            fullObj.transform.localScale = Vector3.one;
            // Clones are activated explicitly, so the star templates can stay inactive.
            fullObj.SetActive(true);
        }

        for (int i = 0; i < numberOfEvos; ++i)
        {
            GameObject emptyObj = Instantiate(emptyStar);
            emptyObj.transform.SetParent(grid.transform);
            emptyObj.transform.localScale = Vector3.one;
            emptyObj.SetActive(true);
        }
    }
}
