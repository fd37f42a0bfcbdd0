/*
 * Shows a featured reward item. Characters get the commander portrait and the item panel is
 * hidden. Other types get a thumbnail, product name and rarity background, and gear and souls also
 * get rarity stars with no evolution stars. OnDetailClick pushes a detail scene for characters, or
 * a showcase popup for gear and souls, onto the MVP stack; other types do nothing.
 */
using BridaFen.MVP;
using BridaFen.Common;
using UnityEngine.UI;
using UnityEngine;

public class ProductFeatureDisplay : MonoBehaviour 
{
    public CommanderPortraitInitializer commanderInitializer;
    public GameObject item;
    public ItemThumbnail thumbnail;
    public Text displayName;
    public Text subtitle;
    public RarityComponent itemRarity;
    [SerializeField]
    EquipmentBgComponent _equipmentBgComponent;

    GamerReward.RewardItem _featuredItem;

    public virtual void Init (GamerReward.RewardItem rewardItem)
    {
        _featuredItem = rewardItem;
        // The reward stores its type as an int, so it is compared against the enum cast to int.
        if (_featuredItem.Type == (int)Const.ProductType.Character)
        {
            commanderInitializer.gameObject.SetActive (true);
            CharacterStats characterStats = new CharacterStats (_featuredItem.Id, 0, -1);
            commanderInitializer.Initialize (characterStats);
            item.SetActive (false);
        }
        else
        {
            // Only this branch clears the subtitle; the character branch leaves its text as it
            // was.
            subtitle.text = string.Empty;
            item.SetActive (true);
            commanderInitializer.gameObject.SetActive (false);

            var type = (Const.ProductType)_featuredItem.Type;

            if (type == Const.ProductType.Gear)
            {
                EquipmentStats equipmentStats = new GearStats(_featuredItem.Id);
                itemRarity.gameObject.SetActive(true);
                // Zero evolutions means only full stars are drawn.
                itemRarity.Init(equipmentStats.Rarity, 0);
            }
            else if (type == Const.ProductType.Soul)
            {
                EquipmentStats equipmentStats = new SoulStats(_featuredItem.Id);
                itemRarity.gameObject.SetActive(true);
                itemRarity.Init(equipmentStats.Rarity, 0);
            }
            else
            {
                itemRarity.gameObject.SetActive(false);
            }

            // Uses the Product category and the Face asset type defaults.
            thumbnail.LoadThumbnail (type, _featuredItem.Id);
            displayName.text = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData> ().GetProductName (type, _featuredItem.Id);

            _equipmentBgComponent.SetRarityBg(type, _featuredItem.Id);
        }
    }

    public void OnDetailClick ()
    {
        // Before Init runs, _featuredItem is null and a click does nothing.
        if (_featuredItem != null)
        {
            switch (_featuredItem.Type)
            {
                case (int)Const.ProductType.Character:
                    var cps = new CharacterProfileStats (_featuredItem.Id, 0, -1);
                    // A one-entry list opened at index 0.
                    var vs = new VisitDetailSceneModel(new CharacterProfileStats[] {cps}, 0);
                    Singleton<MVPStack>.Instance.Push(new Scene(SceneName.CommanderDetailsScene, vs));
                    break;
                case (int)Const.ProductType.Gear:
                    var gs = new GearStats (_featuredItem.Id);
                    // The close callback passed is empty.
                    var em = EquipmentPopupModel.EquipmentShowcaseModel(gs, () => { });
                    Singleton<MVPStack>.Instance.Push(new Popup(em,em.scene,true));
                    break;
                case (int)Const.ProductType.Soul:
                    var ss = new SoulStats (_featuredItem.Id);
                    var sm = EquipmentPopupModel.EquipmentShowcaseModel(ss, () => { });
                    Singleton<MVPStack>.Instance.Push(new Popup(sm,sm.scene,true));
                    break;
            }
        }
    }
}
