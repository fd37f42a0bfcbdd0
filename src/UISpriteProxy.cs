/*
 * Swaps the atlas and sprite of the sibling UISprite when a new asset is requested, and restores
 * the original atlas, sprite, depth and alpha when cleared. ChangeAsset records the wanted sprite
 * name and hands the asset path to the base proxy, whose ProcessAsset callback starts the swap
 * coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using BridaFen.SceneTransitionManager;
using Holoville.HOTween;

[RequireComponent(typeof(UISprite))]
public class UISpriteProxy : BaseProxy<UIAtlas>
{
    public bool preserveAlpha = false;
    public UIAtlas originalAtlas;
    public string originalSpriteName;
    protected int originalDepth;

    protected string spriteName;
    private UISprite uiSprite;
    
    public void Awake()
    {
        uiSprite = GetComponent<UISprite>();
        originalDepth = uiSprite.depth;

        // With no atlas assigned in the inspector, the sprite's current atlas and name become the
        // state to restore; otherwise the assigned original is applied at once through ClearAsset.
        if (originalAtlas == null)
        {
            originalAtlas = uiSprite.atlas;
            originalSpriteName = uiSprite.spriteName;
        }
        else
        {
            ClearAsset();
        }
    }
    
    public void ChangeAsset(SpriteId sprite)
    {
        ChangeAsset(sprite.spriteName, sprite.assetName);
    }

    public void ChangeAsset(string spriteName, AssetId assetName)
    {
        this.spriteName = spriteName;
        //既に読み込んでる物だった場合
        if (assetPath == assetName)
        {
            uiSprite.spriteName = spriteName;
        }
        
        base.ChangeAsset(assetName.fullPath);
    }
    
    protected override void ClearAsset()
    {
        // Stopping coroutines and killing tweens first keeps a pending ProcessAtlas fade from
        // overwriting the restored atlas or alpha.
        StopAllCoroutines();
        if (uiSprite != null)
        {
            HOTween.Kill(uiSprite);
        }

        uiSprite.atlas = originalAtlas;

        if (originalSpriteName != null)
            uiSprite.spriteName = originalSpriteName;

        uiSprite.depth = originalDepth;
        if (!preserveAlpha)
            uiSprite.alpha = 1.0f;
    }

    protected override void ProcessAsset(UIAtlas atlas, bool wasImmediate)
    {
        StartCoroutine(ProcessAtlas(atlas, wasImmediate));
    }

    private IEnumerator ProcessAtlas(UIAtlas atlas, bool wasImmediate)
    {
        if (atlas == null )
        {
            yield break;
        }
        
        var trimmedSpriteName = spriteName;
        if (spriteName != null)
        {
            //サブフォルダも入らないと思うので直でチェック
            int extensionIndex = trimmedSpriteName.LastIndexOf(".");
            // Only the last extension is stripped, and only when the dot is not the first
            // character: "icon.png" becomes "icon", while ".png" stays unchanged.
            if (extensionIndex > 0)
            {
                trimmedSpriteName = trimmedSpriteName.Remove(extensionIndex);
            }
        }

        // Fade out, swap the atlas, then fade back in.
        if (gameObject.activeSelf && !preserveAlpha && !wasImmediate)
        {
            yield return StartCoroutine(HOTween.To(uiSprite, 0.15f, "alpha", 0).WaitForCompletion());
            uiSprite.atlas = atlas;
            if (spriteName != null)
                uiSprite.spriteName = trimmedSpriteName;
            HOTween.To(uiSprite, 0.15f, "alpha", 1);
        }
        else
        {
            uiSprite.atlas = atlas;
            if (spriteName != null)
                uiSprite.spriteName = trimmedSpriteName;
        }
    }
    
    public void ApplyDepthOffset(int depth)
    {
        // This shifts the depth that ClearAsset restores; the sprite's current depth is left as it
        // is.
        originalDepth += depth;
    }

    public struct SpriteId
    {
        public AssetId assetName;
        public string spriteName;
    }
}
