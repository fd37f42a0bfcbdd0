/*
 * Signature for receiving a loaded Unity asset along with its path.
 */
using UnityEngine;

namespace BridaFen.EZBundles
{
    public delegate void OnLoadDelegate(string path, Object asset);
}
