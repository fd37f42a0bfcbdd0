/*
 * Test buttons that open the chapter-clear popup with a hard-coded reward. The reward travels in a
 * nested model that adds product type, id and quantity to the base popup model.
 */
using UnityEngine;
using BridaFen.SceneTransitionManager;
using ThriftMasterData;

public class RewardPopupTestController : BBSceneControllerBase
{
    class PopupModel : PopupController.Model
    {
        public Const.ProductType productType;
        public int productId;
        public int quantity;

    }

    public void OnItemRewardClicked () {
        var model = new PopupModel();
      
        model.scene = SceneRegistry.Scene.ChapterClearPopupScene;
        model.productId = 1;
        model.productType = Const.ProductType.Item;
        model.quantity = 100;
      
      
        PopupManager.Show(model);
    }

    /// <summary>
    /// Opens the same popup as OnItemRewardClicked, built with an initializer, but grants 2000 of
    /// the in-app currency type.
    /// </summary>
    public void OnAscRewardClicked () {
        PopupManager.Show (new PopupModel () {
            scene = SceneRegistry.Scene.ChapterClearPopupScene,
            productId = 1,
            productType = Const.ProductType.InAppCurrency,
            quantity = 2000

        });
    }

}
