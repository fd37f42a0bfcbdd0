/*
 * Builds a row of star icons under a container to show a product's rarity, with extra evolution
 * stars for characters. The product overload looks up the rarity in master data by type and id,
 * then passes the counts to the integer overload. That overload clears the container and creates
 * one plain star per rarity point, then one evolution star for each point from rarity up to
 * maxEvo.
 */
using UnityEngine;
using static Const;
using ThriftMasterData;
using BridaFen.Common;

public class RarityStarController : MonoBehaviour
{
    [SerializeField]
    private GameObject starPrefab;

    [SerializeField]
    private GameObject evoStarPrefab;

    [SerializeField]
    private Transform starsContainer;

    private void Initialize()
    {
        // When no container is assigned, clearing is skipped.
        if (starsContainer != null)
        {
            starsContainer.DestroyChildren();         
        }
    }

    /// <summary>
    /// Sets the rarity.
    /// </summary>
    /// <param name="productType">Product type.</param>
    /// <param name="productId">Product identifier.</param>
    public void SetRarity(ProductType productType, int productId)
    {
        // Both values stay 0 for product types the switch does not handle, so the integer overload
        // then only clears the existing stars.
        var rarity = 0;
		var maxEvo = 0;

        switch (productType)
        {
            case ProductType.Gear:
                {
                    var gear = SuperNovaModelManager.Instance.Get<MasterData>().Gear.TryGetValue(productId);
                    // A missing id logs and returns before any stars are rebuilt, so stars from an
                    // earlier call stay in place.
                    if (gear == null)
                    {
                        Log.Error("Unable to set Gear Rarity because id [{0}] wasn't found on dm", productId);
                        return;
                    }
                    rarity = gear.Rarity;
                }
                break;
            case ProductType.Soul:
                {
                    var soul = SuperNovaModelManager.Instance.Get<MasterData>().Souls.TryGetValue(productId);
                    if (soul == null)
                    {
                        Log.Error("Unable to set Soul Rarity because id [{0}] wasn't found on dm", productId);
                        return;
                    }
                    rarity = soul.Rarity;
                }
                break;
            case ProductType.Character:
                {
                    var character = SuperNovaModelManager.Instance.Get<MasterData>().Character.TryGetValue(productId);
                    if (character == null)
                    {
                        Log.Error("Unable to set Character's Rarity because id [{0}] wasn't found on dm", productId);
                        return;
                    }
                    rarity = character.Rarity;
					// Only characters get evolution stars; with rarity 3 and 2 steps, maxEvo is 5.
					maxEvo = rarity + character.EvolutionSteps;
                }
            break;
        }
		SetRarity(rarity, maxEvo);
    }

    /// <summary>
    /// Sets the rarity.
    /// </summary>
    /// <param name="rarity">Number of rarity stars.</param>
    /// <param name="maxEvo">Rarity reached at full evolution.</param>
    public void SetRarity(int rarity, int maxEvo)
    {
        // Old stars are destroyed first, so repeated calls do not add more.
        Initialize();

        if (starPrefab != null)
        {
            // A rarity of 0 or below creates no plain stars.
            for (var i = 0; i < rarity; i++)
            {
                // starsContainer is not null-checked here, though Initialize allows it to be null.
                starsContainer.InstantiateAsChild(starPrefab);
            }
        }
        else
        {
            // A missing plain star prefab skips only the plain stars; the evolution stars are
            // still created below.
            Log.Error(this, "Unable to create rarity stars. starsPrefab is null");
        }

        if (evoStarPrefab != null)
        {
            // Gear and souls pass maxEvo 0, so they get no evolution stars; a character with
            // rarity 3 and maxEvo 5 gets two.
            for (var i = rarity; i < maxEvo; i++)
            {
                starsContainer.InstantiateAsChild(evoStarPrefab);
            }
        }
        else
        {
            Log.Error(this, "Unable to create rarity evo stars. starsPrefab is null");
        }
    }
}
