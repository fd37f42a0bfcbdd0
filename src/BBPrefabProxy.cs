/*
 * PrefabProxy variant that calls BBUtils.ChangeChildrenLayer on itself after each asset is
 * processed, unless changeLayer is off, and resets loaded prefabs to unit scale.
 */
using UnityEngine;

public class BBPrefabProxy : PrefabProxy
{
        public bool changeLayer = true;

        protected override void ProcessAsset(GameObject asset, bool wasImmediate)
        {
                base.ProcessAsset(asset, wasImmediate);
				if (changeLayer) {
					 BBUtils.ChangeChildrenLayer (gameObject);
				}
        }

		protected override void OnPrefabLoaded (GameObject prefab)
		{
			prefab.transform.localScale = Vector3.one;
		}

}
