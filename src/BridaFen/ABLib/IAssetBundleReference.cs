/*
 * A disposable handle that exposes one bundle resource.
 */
using System;

namespace BridaFen.ABLib
{
	public interface IAssetBundleReference : IDisposable
	{
		IAssetBundleResource Resource { get; }
	}
}
