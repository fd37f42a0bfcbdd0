/*
 * Sets this object's Image sprite from a key of the form bundle_sprite. The bundle part builds the
 * prefab path passed to ChangeAsset. OnLoad takes the named sprite from the loaded prefab's
 * SpriteLibrary and then destroys that instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


using BridaFen.MVP;

public class StageCellBackgroundProxy : InstanceProxy<GameObject> {

    public void LoadBackground(string background)
    {
        // The split limit of 2 keeps later underscores in the sprite name, so "forest_day_01"
        // gives bundle "forest" and sprite "day_01".
        string[] parts = background.Split(new char[] { '_' }, 2);
                
        string bundleId = parts[0];
        string spriteName = parts[1];
        OnLoad = (instance) => {
            if (instance != null) {
                Image backgroundImage = GetComponent<Image>();

                SpriteLibrary spriteLib = instance.GetComponent<SpriteLibrary>();
                Sprite sprite = spriteLib.GetSprite(spriteName);
                if (sprite != null) {
                    backgroundImage.sprite = sprite;
                }
                UnityEngine.Object.Destroy(instance);
            }
        };
        
        string url = string.Format("Assets/AssetBundles/Stage/List/{0}_ab.prefab", bundleId);
        ChangeAsset(url);
    }
}
