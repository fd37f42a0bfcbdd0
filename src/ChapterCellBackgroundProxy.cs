/*
 * Loads a chapter cell background prefab chosen by chapter id and whether it is the current
 * chapter, then puts the spawned instance under this sprite at zero offset and unit scale.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ChapterCellBackgroundProxy : InstanceProxy<GameObject>
{

    public void LoadBackground(int chapterId, bool isCurrent)
    {
        OnLoad = (prefab =>
        {
            GameObject instance = GetInstance();
            if (instance != null)
            {
                instance.transform.parent = this.transform;

                instance.transform.localPosition = Vector3.zero;
                instance.transform.localScale = Vector3.one;
            }
        });
        // For chapter 3 as the current chapter the path ends in "3/cell_current_ab.prefab";
        // otherwise "cell_available" is used.
        ChangeAsset(string.Format("Assets/AssetBundles/Region/List/{0}/{1}_ab.prefab", chapterId, isCurrent ? "cell_current" : "cell_available"));

    }
}
