/*
 * Wraps an asset bundle resource in a disposable handle. Its dispose action runs at most once,
 * because Dispose clears it after the first call.
 */
using System;

namespace BridaFen.ABLib
{
	internal class AssetBundleReference : IDisposable, IAssetBundleReference
	{
		/// <summary>
		/// Set by the owner, and receives this reference when it is disposed.
		/// </summary>
		public Action<AssetBundleReference> disposeAction;

		public AssetBundleReference(IAssetBundleResource resource)
		{
			if (resource == null)
				throw new ArgumentNullException("resource");

			Resource = resource;
		}

		#region IAssetBundleReference
		public IAssetBundleResource Resource
		{
			get;
			private set;
		}

		public void Dispose()
		{
			if (disposeAction != null)
			{
				disposeAction(this);
				disposeAction = null;
			}
		}
		#endregion
	}
}
