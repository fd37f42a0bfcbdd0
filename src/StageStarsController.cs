/*
 * Shows star slots for a rating: slots below max stay visible and slots below current have their
 * children lit, so ShowStars(2, 3) lights two of three.
 */
using UnityEngine;

public class StageStarsController : MonoBehaviour
{

    [SerializeField] private GameObject[] starObjects;

    public void ShowStars(int current, int max)
    {
        if (starObjects == null || starObjects.Length < 1) {
            return;
        }
        
        for (int i = 0; i < starObjects.Length; ++i) {
            var eachContainer = starObjects[i];
            eachContainer.SetChildrenActiveRecursively(i < current);
            eachContainer.SetActive(i < max);
        }
    }
}
