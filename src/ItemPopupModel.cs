/*
 * Builds the item popup's model by looking up the item in master data by id, with a flag that
 * marks event items.
 */
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;

public class ItemPopupModel : PopupModel
{
    public ThriftMasterData.Item item;
    public bool isEventItem;

    public ItemPopupModel(int itemId, bool evt = false)
    {
        item = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Item[itemId];
        isEventItem = evt;
        scene = SceneName.ItemPopUpScene;
    }
}
