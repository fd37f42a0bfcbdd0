/*
 * Loads a per-chapter region cell background prefab into this object, stretched to fill it and
 * ordered right after the Title child.
 */
using UnityEngine;

public class RegionCellBackgroundProxy : InstanceProxy<GameObject>
{
  public void LoadBackground(int chapterId, bool isCurrent)
  {
    // OnLoad is assigned before ChangeAsset, so the handler is in place when the load completes.
    OnLoad = (instance) => {
      if (instance != null)
      {
        instance.transform.SetParent(transform);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        var rt = instance.GetComponent<RectTransform>();
        if (rt)
        {
          rt.offsetMin = rt.offsetMax = Vector2.zero;
        }

        var anchor = transform.FindChild("Title");
        if (anchor)
        {
          instance.transform.SetSiblingIndex(anchor.GetSiblingIndex() + 1);
        }
      }
    };

    // The current chapter uses cell_current and others use cell_available. For example, current
    // chapter 5 loads .../List/5/cell_current_ab.prefab.
    ChangeAsset(string.Format("Assets/AssetBundles/Region/List/{0}/{1}_ab.prefab", chapterId, (!isCurrent ? "cell_available" : "cell_current")));
  }
}
