/*
 * CommonThumbnail variant for souls. LoadImage loads the product image of the soul's base
 * character, and does nothing for other product types. OnComplete puts the resulting RawImage on a
 * fresh copy of a spiral material and forwards it as a Texture. When no RawImage is found, the
 * base completion is not called.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoulThumbnail : CommonThumbnail 
{
	[SerializeField] Material spiralMaterial;
	[SerializeField] Material maskedSpiralMaterial;

	public override void LoadImage (Const.ImageCategory imageCategory, Const.ProductType productType, int id, Const.CharacterAssetType characterAssetType = Const.CharacterAssetType.Face)
	{
        // Non-soul product types start no load at all.
        if (productType == Const.ProductType.Soul)
		{
			SoulStats soulStats = new SoulStats(id);
			int baseCharacterId = soulStats.BaseCharacterId;
            base.LoadImage (Const.ImageCategory.Product, Const.ProductType.Character, baseCharacterId, characterAssetType);
		}
	}

    protected override void OnComplete (ObjectType objectType, Object imageObject)
    {
		RawImage thumb = null;

		if (imageObject != null)
		{
			thumb = ItemThumbnail.GetRawImageFromItemThumbnail (objectType, imageObject);
		}

		if (thumb != null)
		{
			// Texture results use spiralMaterial and GameObject results use the masked variant. A
			// new copy is made on each call, so the shared material asset is never changed.
			var material = GameObject.Instantiate(objectType == ObjectType.Texture ? spiralMaterial : maskedSpiralMaterial);

			material.mainTexture = thumb.mainTexture;
			// Carries the mask texture over from the image's previous material.
			material.SetTexture("_MaskTex", thumb.material.GetTexture("_MaskTex"));
			thumb.material = material;
			thumb.SetMaterialDirty();

			 // This will be of the ObjectType Texture always, since we're returning RawImage and not a GameObject (in the base case)
			 base.OnComplete (ObjectType.Texture, thumb);
		 }
    }
}
