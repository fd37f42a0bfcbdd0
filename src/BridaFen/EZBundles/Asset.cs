namespace BridaFen.EZBundles {
  /// <summary>
  /// One entry of the manifest describing a loadable asset and the bundle holding it.
  /// </summary>
  public class Asset {

    /// <summary>
    /// A unique ID for the asset, 1-based and dense in manifest order.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// The name the asset is loaded by from its bundle.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The project path callers ask for; normalized when the manifest is read.
    /// </summary>
    public string Path { get; set; }

    /// <summary>
    /// The Id of the bundle holding the asset.
    /// </summary>
    public int BundleId { get; set; }

    /// <summary>
    /// Ids of the assets this one needs loaded first, or null.
    /// </summary>
    public int[] Dependencies { get; set; }
  }
}
