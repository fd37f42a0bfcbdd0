/*
 * For each newly detected component of type T, attaches a WT watcher to its GameObject and
 * registers it with TheAllSeenEye. Uninstall unregisters and destroys the WT found on that object.
 * ProcessDestroyedComponent does nothing.
 */
using BridaFen.Vellenex.Watcher;
using UnityEngine;

namespace BridaFen.Vellenex.Installer {

	public abstract class BaseWatcherInstaller<T,WT> : BaseComponentDetector<T> where T : Component where WT : Component,IWatcher {

		protected override void ProcessNewInstall(T component) {

			if (component.gameObject == null) {
				return;
			}

			IWatcher watcher = (IWatcher)component.gameObject.AddComponent<WT>();

			TheAllSeenEye.instance.AddWatcher(watcher);
		}

		protected override void ProcessDestroyedComponent(T Component) {
		}

		protected override void ProcessUninstall(T component) {

			WT watcherComponent = component.GetComponent<WT>();

			if (watcherComponent == null) {
				return;
			}

			TheAllSeenEye.instance.RemoveWatcher(watcherComponent);
			Destroy(watcherComponent);
		}
	}

}
