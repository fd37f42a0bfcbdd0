/*
 * Base thumbnail component. Setup sizes the UITexture under baseImage, LoadImage swaps the proxy's
 * asset to a path built from category, type and id, and subclasses may override both.
 */
using UnityEngine;

public class LegacyCommonThumbnail : MonoBehaviour {
    public NGUITextureProxy baseImage;
    public virtual void Setup(int width, int height, int depth) {
        var tex = baseImage.GetComponent<UITexture>();
        tex.width = width;
        tex.height = height;
        tex.depth = depth;       
    }

    public virtual void LoadImage(Const.ImageCategory imageCategory, Const.ProductType productType, int id) {
        baseImage.ChangeAsset(AssetPath.GetImageAssetPath(imageCategory, productType, id));
    }
}
