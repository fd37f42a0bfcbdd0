/*
 * Builds a thumbnail as a child of this object. Both public LoadThumbnail overloads turn their
 * arguments into a prefab path and hand it to one private loader. The loader instantiates the
 * prefab, moves it onto this object's layer, sizes it with width, height and depth, and asks its
 * LegacyCommonThumbnail to load the image. The component created last is kept so GetTweenTarget
 * can return its base image.
 */
using UnityEngine;

public class BBItemThumbnail : MonoBehaviour 
{
    public int width;
    public int height;
    public int depth = 0;

    private LegacyCommonThumbnail thumbnail;

    public void LoadThumbnail(Const.ProductType productType, int id)
    {
        var prefab = AssetPath.GetThumbnailPrefabPath(productType);
        // This overload always uses the Product image category.
        LoadThumbnailActual(prefab, Const.ImageCategory.Product, productType, id);
    }

    public void LoadThumbnail(Const.ImageCategory category, Const.ProductType productType, int id)
    {
        var prefab = AssetPath.GetThumbnailPrefabPath(category, productType);
        LoadThumbnailActual(prefab, category, productType, id);
    }

    private void LoadThumbnailActual(string prefabPath, Const.ImageCategory imageCategory, Const.ProductType productType, int id)
    {   
        GameObject prefab = Resources.Load(prefabPath) as GameObject;
        GameObject instantiate = Instantiate(prefab) as GameObject;
        // The instance is reparented first, then given unit scale and zero offset, so it sits at
        // this object's origin whatever the prefab's own transform was.
        instantiate.transform.parent = this.transform;
        instantiate.transform.localScale = Vector3.one;
        instantiate.transform.localPosition = Vector3.zero;

        BBUtils.ChangeLayerRecursive(instantiate, this.gameObject.layer);       
        instantiate.SetActive(true);
        var commonThumbnail = instantiate.GetComponent<LegacyCommonThumbnail>();
        commonThumbnail.Setup(width, height, depth);      
        commonThumbnail.LoadImage(imageCategory, productType, id);
        // Each call makes a new child and overwrites this reference, so only the most recent
        // thumbnail is remembered.
        this.thumbnail = commonThumbnail;
    }

    public GameObject GetTweenTarget()
    {
        // Requires an earlier LoadThumbnail call, because thumbnail is unset until then.
        return thumbnail.baseImage.gameObject;
    }
}
