namespace BridaFen.EZBundles {
  /// <summary>
  /// One entry of the manifest describing a single downloadable bundle.
  /// </summary>
  public class Bundle {

    /// <summary>
    /// A unique ID for the bundle.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// The file name of the bundle itself.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The CRC of the bundle. Used to verify that the system is loading
    /// the expected bytes.
    /// </summary>
    public uint Checksum { get; set; }

    // The size of the bundle in bytes. Used to determine whether the bundle
    // cache is full.
    public long Size { get; set; }
  }

  /// <summary>
  /// Lists every bundle and asset the loader can fetch for one revision.
  /// </summary>
  public class EZBundleManifest {

    // The revision number of the manifest. Increament it to ensure any cached
    // manifests in the system are replaced by the calling code.
    public int Version { get; set; }

    /// <summary>
    /// Each bundle's Id, Checksum and Size are what a Download is built from.
    /// </summary>
    public Bundle[] Bundles { get; set; }
    public Asset[] Assets { get; set; }
  }
}
