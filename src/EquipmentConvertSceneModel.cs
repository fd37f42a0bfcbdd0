/*
 * Holds the material slots for a conversion and asks the server to perform it. The slots form a
 * fixed-size array sized from master data. The rarity of the first filled slot becomes
 * requiredRarity, which filters the list to matching items, sets the cost and predicts a result
 * one rarity higher. SetMaterialAtIndex is the only member that raises onMaterialChanged. Convert
 * posts the filled slots, maps the crafted UUID back to a local gear or soul object, and passes
 * null on failure. GetSuccessProbability adds per-attempt growth from the gamer's record to a base
 * rate.
 */
using System;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using UnityEngine;

public class EquipmentConvertSceneModel : EquipmentTableViewModel
{
    public event Action onMaterialChanged;

    /// <summary>
    /// Rarity of the first filled slot, or 0 while all slots are empty; 0 turns off the rarity
    /// filter and the probability.
    /// </summary>
    protected int requiredRarity;

    // consumed material equipments to make new one
    protected EquipmentStats[] MaterialEquipments;

    private int _maxSoulMaterialRarity;

    private int _maxGearMaterialRarity;

    /// <summary>
    /// The equipped and unequipped filter modes are hidden; AdditionalFilter already removes items
    /// that are in use.
    /// </summary>
    private static string[] _ignoredFilters = new string[] { Const.EquipmentFilterType.Equipped.ToString(), Const.EquipmentFilterType.Unequipped.ToString() };

    public EquipmentConvertSceneModel()
    {
    }

    public EquipmentConvertSceneModel(Const.ProductType productType)
        : base(null, -1, GetEquipmentViewProductType(productType), false)
    {
        ResetMaterials();
        RemindInventoryFull = false;
        CanMultiSell = false;
        // Highest rarity allowed as material for each type, read once at construction.
        _maxGearMaterialRarity = ThriftMasterData.Gear.GetHighestConvertMaterialRarity();
        _maxSoulMaterialRarity = ThriftMasterData.Souls.GetHighestConvertMaterialRarity();
    }

    /// <summary>
    /// Number of slots for the current type, with 5 passed as the default for the lookup.
    /// </summary>
    private int MaterialsNumberRequirment
    {
        get
        {
            return EquipmentProductType != Const.EquipmentViewProductType.Soul ? ThriftMasterData.KeyValue.GetIntValue("min_craftable_gear", 5) : ThriftMasterData.KeyValue.GetIntValue("min_craftable_souls", 5);
        }
    }

    private string RequestUrl
    {
        get
        {
            return EquipmentProductType != Const.EquipmentViewProductType.Soul ? "/gear/craftGear" : "/soul/craftSoul";
        }
    }

    protected virtual int CraftingCost
    {
        get
        {
            return EquipmentProductType != Const.EquipmentViewProductType.Soul ? ThriftMasterData.GearCrafting.GetCraftingCost(requiredRarity) : ThriftMasterData.SoulCrafting.GetCraftingCost(requiredRarity);
        }
    }

    public int GoldBalance
    {
        get
        {
            return SuperNovaModelManager.Instance.Get<Gamer>().Gold;
        }
    }

    /// <summary>
    /// Compares the gamer's gold with the cost for the current requiredRarity.
    /// </summary>
    public bool HasEnoughGold
    {
        get
        {
            return GoldBalance >= CraftingCost;
        }
    }

    protected int MaxMaterialRarity
    {
        get
        {
            return EquipmentProductType != Const.EquipmentViewProductType.Soul ? _maxGearMaterialRarity : _maxSoulMaterialRarity;
        }
    }

    public override string[] IgnoredFilterModes
    {
        get
        {
            return _ignoredFilters;
        }
    }

    protected EquipmentStats AnyAssignedMaterial
    {
        get
        {
            return Array.Find(MaterialEquipments, m => m != null);
        }
    }

    /// <summary>
    /// Replaces the array instead of clearing it. No event is raised, so callers refresh the UI
    /// themselves.
    /// </summary>
    public void ResetMaterials()
    {
        MaterialEquipments = new EquipmentStats[MaterialsNumberRequirment];
        requiredRarity = 0;
    }

    /// <summary>
    /// Matches by UUID rather than by reference, so a different object for the same item is still
    /// found.
    /// </summary>
    public int GetMaterialIndex(EquipmentStats stats)
    {
        if (stats == null)
        {
            return -1;
        }
        for (int i = 0; i < MaterialEquipments.Length; ++i)
        {
            EquipmentStats e = MaterialEquipments[i];
            if (e != null && e.UUID == stats.UUID)
            {
                return i;
            }
        }
        return -1;
    }

    public EquipmentStats GetMaterialAtIndex(int index)
    {
        if (index >= 0 && index < MaterialEquipments.Length)
        {
            return MaterialEquipments[index];
        }
        return null;
    }

    /// <summary>
    /// An out-of-range index is ignored and no event fires. requiredRarity is recomputed from the
    /// remaining items, so removing the first material adopts the rarity of the next filled slot.
    /// </summary>
    public void SetMaterialAtIndex(int index, EquipmentStats stats)
    {
        if (index >= 0 && index < MaterialEquipments.Length)
        {
            MaterialEquipments[index] = stats;
            SetRequiredRarity();
            if (onMaterialChanged != null)
            {
                onMaterialChanged();
            }
        }
    }

    public int GetConvertCost()
    {
        return GetMaterialCount() == 0 ? 0 : CraftingCost;
    }

    /// <summary>
    /// Example: a required rarity of 3 predicts 4, and empty slots predict 0.
    /// </summary>
    public int GetPredictedResultRarity()
    {
        return requiredRarity == 0 ? 0 : requiredRarity + 1;
    }

    /// <summary>
    /// True only when every slot is filled.
    /// </summary>
    public bool CanStartConvert()
    {
        return GetMaterialCount() == MaterialsNumberRequirment;
    }

    public int GetMaterialCount()
    {
        int count = 0;
        foreach (EquipmentStats stats in MaterialEquipments)
        {
            if (stats != null)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Does nothing unless every slot is filled. Material IDs are captured before the request
    /// because a successful reply resets the slots.
    /// </summary>
    public void Convert(Action<EquipmentStats> onComplete)
    {
        if (!CanStartConvert())
        {
            return;
        }
        EquipmentConvertRequest request = new EquipmentConvertRequest(MaterialEquipments);
        int[] materialIds = MaterialEquipments.Select(m => m.ID).ToArray();

        BBRequest.Instance.Post<SupernovaResponseData<EquipmentConvertResponse>>(RequestUrl, request, response =>
        {
            // A UUID of 0 means failure and leaves the materials in place for a retry. If a
            // non-zero UUID is not found in the local collection, the result stays null and
            // callers treat it as a failure.
            int resultUUID = response.Result.CrafitedUUID;
            EquipmentStats resultEquipment = null;
            if (resultUUID != 0)
            {
                ResetMaterials();
                if (EquipmentProductType == Const.EquipmentViewProductType.Soul)
                {
                    Gamer.Equipment resultSoul = SuperNovaModelManager.Instance.Get<Gamer>().Souls.Values.ToList().Find(x => x.UUID == resultUUID);

                    if (resultSoul != null)
                    {
                        resultEquipment = new SoulStats(resultSoul);
                    }
                }
                else if (EquipmentProductType == Const.EquipmentViewProductType.Gear)
                {
                    Gamer.Equipment resultGear = SuperNovaModelManager.Instance.Get<Gamer>().Gear.Values.ToList().Find(x => x.UUID == resultUUID);

                    if (resultGear != null)
                    {
                        resultEquipment = new GearStats(resultGear);
                    }
                }
            }
            onComplete(resultEquipment);

            Reporting.ReportCrafting(resultEquipment, ProductType, materialIds);
        });
    }

    /// <summary>
    /// Example: when rarity 3 is required, a rarity-4 item is hidden. With empty slots, any item
    /// not in use passes if its rarity is at most MaxMaterialRarity.
    /// </summary>
    protected override bool AdditionalFilter(EquipmentStats stats)
    {
        if (requiredRarity != 0 && requiredRarity != stats.Rarity)
        {
            return false;
        }
        return stats.IsInUse ? false : stats.Rarity <= MaxMaterialRarity;
    }

    private void SetRequiredRarity()
    {
        EquipmentStats stats = AnyAssignedMaterial;
        requiredRarity = stats == null ? 0 : stats.Rarity;
    }

    /// <summary>
    /// Example: a base rate of 0.2 with growth 0.05 and 4 recorded attempts gives 0.2 + 4 × 0.05 =
    /// 0.4, and future adds another 0.05 to reach 0.45. The result is clamped to 0..1, and 0 is
    /// returned for empty slots or an unknown type.
    /// </summary>
    public float GetSuccessProbability(bool future = false)
    {
        if (requiredRarity == 0)
        {
            return 0;
        }

        double chance = 0;
        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        if (EquipmentProductType == Const.EquipmentViewProductType.Gear)
        {
            ThriftMasterData.GearCrafting crafting = ThriftMasterData.GearCrafting.GetCrafting(requiredRarity);
            if (crafting != null)
            {
                chance = crafting.SuccessRate;

                if (gamer.GearCraftingAttempts != null && gamer.GearCraftingAttempts.ContainsKey(requiredRarity))
                {
                    chance += gamer.GearCraftingAttempts[requiredRarity] * crafting.SuccessRateGrowth;
                }

                if (future)
                {
                    chance += crafting.SuccessRateGrowth;
                }
            }
        }
        else if (EquipmentProductType == Const.EquipmentViewProductType.Soul)
        {
            ThriftMasterData.SoulCrafting crafting = ThriftMasterData.SoulCrafting.GetCrafting(requiredRarity);
            if (crafting != null)
            {
                chance = crafting.SuccessRate;
                if (gamer.SoulCraftingAttempts != null && gamer.SoulCraftingAttempts.ContainsKey(requiredRarity))
                {
                    chance += gamer.SoulCraftingAttempts[requiredRarity] * crafting.SuccessRateGrowth;
                }

                if (future)
                {
                    chance += crafting.SuccessRateGrowth;
                }
            }
        }
        return Mathf.Clamp01((float)chance);
    }
}
