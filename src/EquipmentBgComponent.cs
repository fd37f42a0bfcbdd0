/*
 * Shows a pooled rarity background behind an item slot, taking the rarity from stats, master data
 * or a raw number, and returns the background to EquipmentBgManager when the rarity changes or
 * Clear is called. While a background is shown, the optional button's target graphic points at it,
 * and the button's original graphic is restored on clear.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

public class EquipmentBgComponent : MonoBehaviour
{
    [SerializeField] private Button bgButton;
    [SerializeField] private GameObject bgContainer;

    private GameObject _equipmentBackgroundInstance;
    private Graphic _defaultButtonTargetGraphic;
    private int _currentRarity;

    public void SetRarityBg(EquipmentStats newStats)
    {
        // Missing stats count as rarity 0, which clears any background.
        int newRarity = newStats == null ? 0 : newStats.Rarity;
        SetRarityBg(newRarity);
    }

    public void SetRarityBg(Const.ProductType productType, int productId)
    {
        // Product types other than Gear and Soul keep rarity 0.
        int rarity = 0;
        var masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
        switch (productType)
        {
            case Const.ProductType.Gear:
                var gear = masterData.Gear.TryGetValue(productId);
                rarity = gear.Rarity;
                break;
            case Const.ProductType.Soul:
                var soul = masterData.Souls.TryGetValue(productId);
                rarity = soul.Rarity;
                break;
        }
        SetRarityBg(rarity);
    }

    public void SetRarityBg(int rarity)
    {
        // Clear runs before _currentRarity is updated, so the instance goes back to the pool it
        // came from.
        if (rarity != _currentRarity)
            Clear();

        // Example: calling with 3 twice fetches only once; calling with 3 after Clear fetches
        // again because the instance is null.
        if (rarity > 0 && (rarity != _currentRarity || _equipmentBackgroundInstance == null))
        {
            _equipmentBackgroundInstance = Singleton<EquipmentBgManager>.Instance.GetAssetForRarity(rarity);
            bgContainer.transform.MakeChild(_equipmentBackgroundInstance.transform);
            _equipmentBackgroundInstance.SetLayerRecursively(bgContainer.layer);
            _equipmentBackgroundInstance.transform.SetAsFirstSibling();
            if (bgButton != null)
            {
                if (_defaultButtonTargetGraphic == null)
                    _defaultButtonTargetGraphic = bgButton.targetGraphic;
                bgButton.targetGraphic = _equipmentBackgroundInstance.GetComponent<Graphic>();
            }

            _equipmentBackgroundInstance.SetActive(true);
        }

        _currentRarity = rarity;
    }

    public void Clear()
    {
        if (_equipmentBackgroundInstance != null)
        {
            Singleton<EquipmentBgManager>.Instance.ReturnAssetToPool(_equipmentBackgroundInstance, _currentRarity);
            _equipmentBackgroundInstance = null;
            if (bgButton != null)
            {
                bgButton.targetGraphic = _defaultButtonTargetGraphic;
            }
        }
    }
}
