/*
 * Tracks the loading of one asset bundle together with the resources it depends on. Completed is
 * raised once the bundle's own download and every pending dependency have finished, or immediately
 * when any of them fails or the request is cancelled. Priority changes propagate down the
 * dependency graph and reach the download request only while it has not started. Progress is the
 * average of the request's progress and each dependency's progress. Dispose unloads the loaded
 * bundle but keeps objects already loaded from it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BridaFen.DownloadModule;
using UnityEngine;

namespace BridaFen.ABLib
{
	public class AssetBundleResource : IDisposable, IAssetBundleResource
	{
		#region <IAssetBundleResource>
		/// <summary>
		/// The empty default delegates let the events be raised without null checks.
		/// </summary>
		public event Action<Exception, IAssetBundleResource> Completed = delegate { };

		public event Action<IAssetBundleResource, float> ProgressChanged = delegate { };

		public string Name { get { return Definition.name; } }

		public int LoadPriority { get; private set; }

		public uint DownloadSalience { get; private set; }

		public AssetBundleDefinition Definition { get; private set; }

		public IEnumerable<IAssetBundleResource> Dependencies { get; private set; }

		public IDownloadRequest Request { get; private set; }

		public AssetBundle AssetBundle { get; private set; }

		public Exception Error { get; private set; }

		public bool IsCompleted { get; private set; }

		public float Progress
		{
			get
			{
				return _progress;
			}
			private set
			{
				if (value != _progress)
				{
					_progress = value;
					ProgressChanged(this, _progress);
				}
			}
		}

		public void IncreasePriority(AssetBundlePriorityType priority)
		{
			foreach (var dependency in Dependencies)
				dependency.IncreasePriority(priority);

			// Adds the level's weight rather than setting it. Each increase therefore needs a
			// matching decrease with the same level to return to the earlier value.
			LoadPriority += priority.GetLoadPriority();
			DownloadSalience += priority.GetDownloadSalience();
			if (Request != null && !Request.IsStarted)
				Request.Salience = DownloadSalience;
		}

		public void DecreasePriority(AssetBundlePriorityType priority)
		{
			foreach (var dependency in Dependencies)
				dependency.DecreasePriority(priority);

			LoadPriority -= priority.GetLoadPriority();
			// Must mirror an earlier IncreasePriority with the same level. Salience is unsigned
			// and returns to its earlier value only when the subtraction matches the addition.
			DownloadSalience -= priority.GetDownloadSalience();
			if (Request != null && !Request.IsStarted)
				Request.Salience = DownloadSalience;
		}

		#endregion

		internal bool verbose;

		/// <summary>
		/// Holds the dependencies that were not yet completed at construction. Completion waits
		/// until this set is empty.
		/// </summary>
		HashSet<IAssetBundleResource> _pendingDependencies;

		float _progress;

		public AssetBundleResource(AssetBundleDefinition definition, AssetBundlePriorityType priority, IEnumerable<IAssetBundleResource> dependencies, IDownloadRequest request, int maxTries = 5)
		{
			if (definition == null)
				throw new ArgumentNullException("definition");
			if (request == null)
				throw new ArgumentNullException("request");

			Definition = definition;
			LoadPriority = priority.GetLoadPriority();
			IsCompleted = false;

			Dependencies = dependencies;
			_pendingDependencies = new HashSet<IAssetBundleResource>();
			// Dependencies that are already completed are neither subscribed to nor boosted. Each
			// pending one gets this resource's priority added, so it downloads ahead of
			// lower-weighted work.
			foreach (var dependency in Dependencies.Where(d => !d.IsCompleted))
			{
				dependency.ProgressChanged += HandleDependencyProgressChanged;
				dependency.Completed += HandleDependencyCompleted;
				dependency.IncreasePriority(priority);
				_pendingDependencies.Add(dependency);
			}

			var tries = 0;
			Request = request;
			DownloadSalience = priority.GetDownloadSalience();
			Request.Salience = DownloadSalience;
			// With the default maxTries of 5, a failing download is retried until the fifth error,
			// which is then final.
			Request.CompleteAction = (e, payload) => e != null && ++tries < maxTries;
			Request.Completed += HandleRequestCompleted;
			Request.Cancelled += HandleRequestCancelled;

			// Marks the resource completed right away when the request and every dependency are
			// already done at construction.
			RefreshCompleted();
		}

		void HandleDependencyProgressChanged(IAssetBundleResource dependency, float progress)
		{
			RefreshProgress();
		}

		void HandleDependencyCompleted(Exception e, IAssetBundleResource dependency)
		{
			if (e != null)
			{
				Trace.WriteLineIf(verbose, string.Format("Resource {0} completed (dependency of {1}) with error: {2}", dependency.Name, Name, e), "ABLib:e");
				// A failed dependency fails this resource at once. The other dependencies are no
				// longer waited for, and the handlers on this dependency stay attached.
				Error = new Exception(string.Format("Dependency {0} has failed {1}!", dependency, this), e);
				IsCompleted = true;
				Completed(Error, this);
			}
			else
			{
				Trace.WriteLineIf(verbose, string.Format("Resource {0} completed (dependency of {1})", dependency.Name, Name), "ABLib:d");
				_pendingDependencies.Remove(dependency);
				dependency.Completed -= HandleDependencyCompleted;
				dependency.ProgressChanged -= HandleDependencyProgressChanged;
				RefreshCompleted();
			}
		}

		void HandleRequestCompleted(Exception e, IPayload payload)
		{
			// The handlers are detached first, so a later completion or cancellation of the same
			// request is ignored.
			Request.Completed -= HandleRequestCompleted;
			Request.Cancelled -= HandleRequestCancelled;
			if (e != null)
			{
				Trace.WriteLineIf(verbose, string.Format("Resource {0} request completed with error: {1}", Name, e), "ABLib:e");
				Error = e;
				IsCompleted = true;
				Completed(Error, this);
			}
			else
			{
				var ab = payload as IAssetBundlePayload;
				if (ab == null)
				{
					Trace.WriteLineIf(verbose, string.Format("Resource {0} request completed with an unsupported payload!", Name), "ABLib:e");
					Error = new Exception("Unsupported payload!");
					IsCompleted = true;
					Completed(Error, this);
				}
				else
				{
					try
					{
						Trace.WriteLineIf(verbose, string.Format("Resource {0} request completed!", Name), "ABLib:d");
						AssetBundle = ab.AssetBundle;
						// Success only stores the bundle. Completed fires here only if no
						// dependency is still pending; otherwise the last dependency's completion
						// raises it.
						RefreshCompleted();
					}
					catch (Exception ex)
					{
						Error = ex;
						IsCompleted = true;
						Completed(ex, this);
					}
				}
			}
		}

		void HandleRequestCancelled()
		{
			Trace.WriteLineIf(verbose, string.Format("Resource {0} request got cancelled!", Name), "ABLib:w");
			Request.Completed -= HandleRequestCompleted;
			Request.Cancelled -= HandleRequestCancelled;
			Error = new Exception("Request cancelled!");
			IsCompleted = true;
			Completed(Error, this);
		}

		#region IDisposable
		public void Dispose()
		{
			Trace.WriteLineIf(verbose, string.Format("Disposing resource {0}...", Name), "ABLib:d");
			if (AssetBundle != null)
			{
				Trace.WriteLineIf(verbose, string.Format("Resource {0} asset bundle was loaded: unloading...", Name), "ABLib:d");
				AssetBundle.Unload(false);
				AssetBundle = null;
			}
		}
		#endregion

		void RefreshProgress()
		{
			if (Dependencies == null)
				Progress = Request.Progress;
			else
				Progress = (Request.Progress + Dependencies.Sum(d => d.Progress)) / (1 + Dependencies.Count());
		}

		void RefreshCompleted()
		{
			RefreshProgress();
			// The IsCompleted check keeps Completed from being raised a second time after an
			// earlier error or cancellation.
			if (_pendingDependencies.Count == 0 && !IsCompleted)
			{
				if (Request.IsCompleted || Request.IsCancelled)
				{
					IsCompleted = true;
					Completed(Error, this);
				}
			}
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
