using BridaFen.EZBundles;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps stats about asset bundles.
/// </summary>
public class AssetBundleStats : MonoBehaviour
{
    #region Unity inspector parameters

    /// <summary>
    /// The request count.
    /// </summary>
    [SerializeField]
    private Text _requestCount;

    /// <summary>
    /// The active request count.
    /// </summary>
    [SerializeField]
    private Text _activeRequestCount;

    /// <summary>
    /// The active cached request count.
    /// </summary>
    [SerializeField]
    private Text _activeCachedRequestCount;

    /// <summary>
    /// The erroneous request count.
    /// </summary>
    [SerializeField]
    private Text _erroneousRequestCount;

    /// <summary>
    /// The cancelled request count.
    /// </summary>
    [SerializeField]
    private Text _cancelledRequestCount;
    #endregion

    /// <summary>
    /// Runs every frame. Nothing here writes to the inspector text fields yet; the only step skips
    /// all work when no AssetBundleManager exists.
    /// </summary>
    private void Update()
    {
        // Exists is checked instead of Instance because Instance would create the manager as a
        // side effect.
        if (!AssetBundleManager.Exists)
        {
            return;
        }
    }

}
