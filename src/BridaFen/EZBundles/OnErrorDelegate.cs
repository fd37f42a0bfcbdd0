/*
 * Signature for reporting an error message together with its path.
 */
namespace BridaFen.EZBundles
{
    public delegate void OnErrorDelegate(string error, string path);
}
