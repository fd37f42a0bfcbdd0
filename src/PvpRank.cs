/*
 * Drives a row of star objects. LightUpStars activates the first starCount stars. HideStars
 * deactivates each star's parent. GetStarColor reads the tint from the first star's RawImage.
 */
using UnityEngine;
using BridaFen.MVP;
using UnityEngine.UI;

public class PvpRank : MonoBehaviour 
{
    public GameObject[] fullStars;

    public void LightUpStars(int starCount)
    {
        for (int i = 0; i < fullStars.Length; i++)
        {
            // Example: starCount 2 with five stars turns on indices 0 and 1; zero or a negative
            // count hides every star.
            fullStars[i].SetActive(i < starCount);
        }
    }

    public void HideStars()
    {
        for (int i = 0; i < fullStars.Length; i++)
        {
            fullStars[i].transform.parent.gameObject.SetActive(false);
        }
    }

    public Color GetStarColor()
    {
        return fullStars[0].GetComponent<RawImage>().color;
    }

}
