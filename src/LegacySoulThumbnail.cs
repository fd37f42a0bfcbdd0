/*
 * Soul thumbnail. Setup also sizes the overlay texture, which draws two depth units above the base
 * image. LoadImage shows the soul's base character image, and ChangeOverlay picks an overlay image
 * by state.
 */
using UnityEngine;

public class LegacySoulThumbnail : LegacyCommonThumbnail
{
    public NGUITextureProxy soulOverlay;

    public override void Setup(int width, int height, int depth)
    {
        base.Setup(width, height, depth);
        var tex = soulOverlay.gameObject.GetComponent<UITexture>();
        tex.width = width;
        tex.height = height;
        tex.depth = depth + 2;           
    }

    public override void LoadImage(Const.ImageCategory imageCategory, Const.ProductType productType, int id)
    {            
        if (productType == Const.ProductType.Soul)
        {
            SoulStats stats = new SoulStats(id);            
            int characterId = stats.BaseCharacterId;

            // Only the Soul product type is handled; other types leave the current image
            // unchanged.
            baseImage.ChangeAsset(AssetPath.GetProductAssetPath(Const.ProductType.Character, characterId));
        }
    }

    public void ChangeOverlay(Const.SacrificeSoulState state)
    {
        // The state's integer value goes into the file name, so state 1 loads overlay_1_ab.png.
        soulOverlay.ChangeAsset(string.Format("Assets/AssetBundles/Soul/overlay_{0}_ab.png", (int)state));
    }
}
