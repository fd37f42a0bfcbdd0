/*
 * Sets the inherited OnLoad callback to put each received texture onto this object's UITexture, if
 * one is present.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class NGUITextureProxy : InstanceProxy<Texture>
{
    public NGUITextureProxy()
    {
        OnLoad = texture =>
        {
            var uiTexture = GetComponent<UITexture>();
            if (uiTexture != null)
            {
                uiTexture.mainTexture = texture;
            }
        };
    }
}
