/*
 * Error callback that also passes an Action named retry to the receiver.
 */
using System;
namespace BridaFen.EZBundles
{
    public delegate void OnNetworkErrorDelegate(string error, string path, Action retry);
}
