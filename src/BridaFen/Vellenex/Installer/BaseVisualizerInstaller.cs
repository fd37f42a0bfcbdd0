/*
 * For each newly detected watcher component of type T, adds a WT visualizer to the same
 * GameObject, sets its enabled state from TheAllSeenEye's visualizer switch and registers it
 * there. Uninstall unregisters and destroys the WT found on that object. A vanished component
 * needs no work here.
 */
using BridaFen.Vellenex.Visualizer;
using BridaFen.Vellenex.Watcher;
using UnityEngine;

namespace BridaFen.Vellenex.Installer {

	public abstract class BaseVisualizerInstaller<T, WT> : BaseComponentDetector<T> 
		where T : Component, IWatcher 
		where WT : Component, IWatcherVisualizer {

		protected override void ProcessNewInstall(T component) {

			if (component.gameObject == null) {
				return;
			}

			IWatcherVisualizer watcher = (IWatcherVisualizer)component.gameObject.AddComponent<WT>();
			watcher.Enable = TheAllSeenEye.instance.EnableVisualizer;

			TheAllSeenEye.instance.AddVisualizer(watcher);
		}

		protected override void ProcessDestroyedComponent(T Component) {
		}

		protected override void ProcessUninstall(T component) {

			WT watcherComponent = component.GetComponent<WT>();

			if (watcherComponent == null) {
				return;
			}

			TheAllSeenEye.instance.RemoveVisualizer(watcherComponent);
			Destroy(watcherComponent);
		}

	}

}
