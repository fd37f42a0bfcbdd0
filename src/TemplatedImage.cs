/*
 * Shows or hides an image according to a template lookup. Init looks up the entry for the template
 * name and this key. If one is found, the object is activated and the thumbnail is loaded with the
 * entry's category, product type and image id. If none is found, the object is deactivated. Init
 * must run after Awake, because Awake caches the thumbnail.
 */
using UnityEngine;
using ThriftMasterData;

[RequireComponent(typeof(BBItemThumbnail))]
public class TemplatedImage : MonoBehaviour {
    public string key;
    BBItemThumbnail image;

    void Awake() {
        image = gameObject.GetComponent<BBItemThumbnail>();
    }

    public void Init(string templateName) {
        var item = ImageTemplate.GetImageTemplate(templateName, key);
        if (item != null) {
            gameObject.SetActive(true);            
            image.LoadThumbnail((Const.ImageCategory)item.Category, (Const.ProductType)item.ProductType, item.ImageId);
        } else {
            gameObject.SetActive(false);
        }
    }
}
