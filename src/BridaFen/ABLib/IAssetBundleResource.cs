/*
 * Describes one bundle load: its name, definition, dependency resources, the download request
 * behind it and the loaded AssetBundle, with error, completion and progress state. Completed and
 * ProgressChanged report to listeners, and the load's priority can be raised or lowered.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using IDownloadRequest = BridaFen.DownloadModule.IDownloadRequest;

namespace BridaFen.ABLib
{
	public interface IAssetBundleResource 
	{
		event Action<Exception, IAssetBundleResource> Completed;
		event Action<IAssetBundleResource, float> ProgressChanged;

		string Name { get; }
		AssetBundleDefinition Definition { get; }
		IEnumerable<IAssetBundleResource> Dependencies { get; }
		IDownloadRequest Request { get; }
		AssetBundle AssetBundle { get; }
		Exception Error { get; }
		bool IsCompleted { get; }
		float Progress { get; }

		void IncreasePriority(AssetBundlePriorityType priority);
		void DecreasePriority(AssetBundlePriorityType priority);
	}
}
