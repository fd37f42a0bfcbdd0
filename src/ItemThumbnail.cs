/*
 * Shows one pooled thumbnail under this object's transform. LoadThumbnail and
 * LoadDefaultThumbnailForObject first describe the request as a ThumbnailInfo. If that matches
 * what is already shown, nothing happens. Otherwise Clear returns the current instance to the
 * shared pool, a new instance is taken from ItemThumbnailManager's CommonThumbnailPool by product
 * type and character asset type, it is stretched onto this RectTransform, and its load is started.
 * OnCompleteCb is copied onto the pooled CommonThumbnail only at load time, so setting it later
 * does not reach an instance that is already loading.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Common;
using BridaFen;
using BridaFen.MVP;

public class ItemThumbnail : MonoBehaviour
{
	/// <summary>
	/// Null means nothing is shown; otherwise this is the pooled instance this component owns until
	/// Clear hands it back.
	/// </summary>
	CommonThumbnail commonThumbnailInstance;
    /// <summary>
    /// Must keep the product type and asset type the current instance was taken with, because Clear
    /// uses them to choose the pool it returns to.
    /// </summary>
    ThumbnailInfo _currentThumbnailInfo;
    public System.Action<CommonThumbnail.ObjectType ,Object> OnCompleteCb;

    /// <summary>
    /// Value-type key for the shown request; its default value has infoType Cleared, the enum's
    /// first member, so a fresh component never matches an incoming request.
    /// </summary>
    struct ThumbnailInfo
    {
        /// <summary>
        /// Cleared compares by state only; WithDefaultValue also compares product type and
        /// asset type.
        /// </summary>
        enum ThumbnailInfoType { Cleared, Initialized, WithDefaultValue };
        ThumbnailInfoType infoType;

        int id;

        internal ThumbnailInfo (Const.ImageCategory imageCategory, Const.ProductType productType, int id, Const.CharacterAssetType charAssetType)
        {
            this.id = id;
            this.imageCategory = imageCategory;
            this.productType = productType;
            this.charAssetType = charAssetType;

            infoType = ThumbnailInfoType.Initialized;
        }

        internal Const.ImageCategory imageCategory { get; private set; }
        internal Const.ProductType productType { get; private set; }
        internal Const.CharacterAssetType charAssetType { get; private set; }

        /// <summary>
        /// Only this instance's infoType picks which fields are compared, and the states must
        /// match. For example, current Initialized(Product, Gear, 5, Face) equals an incoming
        /// identical request. A default request for Gear never equals it, because the states
        /// differ.
        /// </summary>
        internal bool IsEqualTo (ThumbnailInfo thumbnail)
        {
            switch (infoType)
            {
                case ThumbnailInfoType.Cleared:
                    return (infoType == thumbnail.infoType);
                case ThumbnailInfoType.WithDefaultValue:
                    return (infoType == thumbnail.infoType
                        && productType == thumbnail.productType
                        && charAssetType == thumbnail.charAssetType);
                case ThumbnailInfoType.Initialized:
                    return (infoType == thumbnail.infoType
                        && imageCategory == thumbnail.imageCategory
                        && productType == thumbnail.productType
                        && id == thumbnail.id
                        && charAssetType == thumbnail.charAssetType);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Changes only the state; the old product type and asset type are kept, so the pool lookup
        /// data survives.
        /// </summary>
        internal void Initialize ()
        {
            infoType = ThumbnailInfoType.Cleared;
        }

        /// <summary>
        /// Called after construction, so the placeholder id and category stored by the constructor
        /// are ignored when comparing.
        /// </summary>
        internal void SetAsDefault ()
        {
            infoType = ThumbnailInfoType.WithDefaultValue;
        }
    }

    /// <summary>
    /// For Texture the object itself must be a RawImage, and the cast gives null otherwise. For
    /// other types it is treated as a GameObject, and the first RawImage among its children,
    /// including inactive ones, is returned.
    /// </summary>
    public static RawImage GetRawImageFromItemThumbnail (CommonThumbnail.ObjectType objectType, Object imageObject)
    {
        if (imageObject == null)
        {
            return null;
        }

        RawImage image = null;

        if (objectType == CommonThumbnail.ObjectType.Texture)
        {
            image = imageObject as RawImage;
        }
        else
        {
            RawImage[] images = (imageObject as GameObject).GetComponentsInChildren<RawImage>(true);

            if (images != null && images.Length > 0)
            {
                image = images[0];
            }
        }

        return image;
    }

    /// <summary>
    /// Product-category shortcut; the asset type defaults to Face.
    /// </summary>
    public void LoadThumbnail (Const.ProductType productType, int id, Const.CharacterAssetType characterAssetType = Const.CharacterAssetType.Face)
    {
        LoadThumbnailActual (Const.ImageCategory.Product, productType, id, characterAssetType);
    }

    public void LoadThumbnail (Const.ImageCategory category, Const.ProductType productType, int id, Const.CharacterAssetType characterAssetType = Const.CharacterAssetType.Face)
    {
        LoadThumbnailActual (category, productType, id, characterAssetType);
    }

    void LoadThumbnailActual (Const.ImageCategory imageCategory, Const.ProductType productType, int id, Const.CharacterAssetType characterAssetType)
    {
        ThumbnailInfo incomingThumbnailInfo = new ThumbnailInfo (imageCategory, productType, id, characterAssetType);

        // Skips the reload when an instance exists and the request is equal, so asking twice for
        // the same gear keeps the running load instead of restarting it.
        if (commonThumbnailInstance != null && _currentThumbnailInfo.IsEqualTo (incomingThumbnailInfo))
        {
            return;
        }

        // Destroy/Recycle the old instance
        Clear ();

        _currentThumbnailInfo = incomingThumbnailInfo;

        var thumbnailGameObject = ItemThumbnailManager.Instance.ThumbnailPool.GetNewThumbnail (_currentThumbnailInfo.productType, _currentThumbnailInfo.charAssetType);
        thumbnailGameObject.transform.SetParent (transform, false);
        thumbnailGameObject.transform.localScale = Vector3.one;

        var rectTransform = thumbnailGameObject.GetComponent<RectTransform> ();
        // Zero offsets put the rect's edges exactly on its anchors inside this parent.
        rectTransform.offsetMin = rectTransform.offsetMax = new Vector2 (0, 0);
        
        thumbnailGameObject.SetActive (true);

        commonThumbnailInstance = thumbnailGameObject.GetComponent<CommonThumbnail> ();
        // Assigned before LoadImage so a completion raised during the load reaches the owner's
        // callback.
        commonThumbnailInstance.OnCompleteCb = OnCompleteCb;
		commonThumbnailInstance.LoadImage (imageCategory, productType, id, characterAssetType);
    }

    public void LoadDefaultThumbnailForObject (Const.ProductType productType, Const.CharacterAssetType characterAssetType)
    {
        // The id -1 and the Product category are placeholders; SetAsDefault makes the comparison
        // ignore them.
        ThumbnailInfo incomingThumbnailInfo = new ThumbnailInfo (Const.ImageCategory.Product, productType, -1, characterAssetType);
        incomingThumbnailInfo.SetAsDefault ();

        if (commonThumbnailInstance != null && _currentThumbnailInfo.IsEqualTo (incomingThumbnailInfo))
        {
            return;
        }

        Clear ();

        _currentThumbnailInfo = incomingThumbnailInfo;

        var thumbnailGameObject = ItemThumbnailManager.Instance.ThumbnailPool.GetNewThumbnail (_currentThumbnailInfo.productType, _currentThumbnailInfo.charAssetType);

        if (thumbnailGameObject == null)
        {
            Log.Error (this, "Unable to get new Thumbnail instance from pool with the following params: \nProductType: {0}, charAssetType: {1}", _currentThumbnailInfo.productType, _currentThumbnailInfo.charAssetType);
            return;
        }

        thumbnailGameObject.transform.SetParent (transform, false);
        thumbnailGameObject.transform.localScale = Vector3.one;

        var rectTransform = thumbnailGameObject.GetComponent<RectTransform> ();
        rectTransform.offsetMin = rectTransform.offsetMax = new Vector2 (0, 0);

        thumbnailGameObject.SetActive (true);

        commonThumbnailInstance = thumbnailGameObject.GetComponent<CommonThumbnail> ();
        commonThumbnailInstance.OnCompleteCb = OnCompleteCb;
        commonThumbnailInstance.LoadDefaultThumbForObject (productType, characterAssetType);
    }

    /// <summary>
    /// Detaches the callback before the instance goes back to the pool, so the pooled object no
    /// longer holds this owner's handler.
    /// </summary>
    public void Clear ()
    {
        if (commonThumbnailInstance != null)
        {
            commonThumbnailInstance.OnCompleteCb = null;

            ItemThumbnailManager.Instance.ThumbnailPool.Return (commonThumbnailInstance.gameObject, _currentThumbnailInfo.productType, _currentThumbnailInfo.charAssetType);
            commonThumbnailInstance = null;
        }

        // Resets to Cleared even when nothing was held, so the next load is never skipped as a
        // duplicate.
        _currentThumbnailInfo.Initialize ();
    }
}
