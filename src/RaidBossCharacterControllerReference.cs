/*
 * Holds the point where damage effects attach and lists of objects per skin name;
 * UpdateObjectsPerSkin shows the objects listed for one skin and hides those of every other
 * container.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaidBossCharacterControllerReference : MonoBehaviour
{
    [System.Serializable]
    public class SkinContainer
    {
        public string skinName;
        public List<GameObject> objects;
    }

    public Transform DamagePoint;
    public List<SkinContainer> skinReferenceContainers;

    public void UpdateObjectsPerSkin(string skinName)
    {
        SkinContainer currentSkinContainer = null;
		if( skinReferenceContainers == null ) return;

        foreach (SkinContainer container in skinReferenceContainers)
        {
            // Matching is case-sensitive; if several containers share the name, only the last one
            // is shown and earlier matches are neither hidden nor shown.
            if (skinName.Equals(container.skinName))
            {
                currentSkinContainer = container;
            }
            else
            {
                foreach (GameObject obj in container.objects)
                {
                    obj.SetActive(false);
                }
            }
        }

        // Showing happens after all hiding, so an object listed under both the chosen skin and
        // another ends up active.
        if (currentSkinContainer != null)
        {
            foreach (GameObject obj in currentSkinContainer.objects)
            {
                obj.SetActive(true);
            }
        }
    }
}
