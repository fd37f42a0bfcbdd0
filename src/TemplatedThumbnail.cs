/*
 * Shows the object and loads a face thumbnail from the image template found for the given template
 * name and this key; it hides the object when no template matches.
 */
using ThriftMasterData;
using UnityEngine;

public class TemplatedThumbnail : MonoBehaviour
{
	[SerializeField]
	private ItemThumbnail thumbnail;

	[SerializeField]
	private string key;

	public void Init(string templateName)
	{
		ImageTemplate imageTemplate = ImageTemplate.GetImageTemplate(templateName, this.key);
		if (imageTemplate != null)
		{
			base.gameObject.SetActive(true);
			this.thumbnail.LoadThumbnail((Const.ImageCategory)imageTemplate.Category, (Const.ProductType)imageTemplate.ProductType, imageTemplate.ImageId, Const.CharacterAssetType.Face);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}
}
