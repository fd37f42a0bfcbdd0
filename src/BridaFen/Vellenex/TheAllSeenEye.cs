/*
 * Central singleton that owns the tracked watchers and visualizers, the data writer controller and
 * the main installer. Awake builds all of these on its own GameObject, starts the TCP service and
 * turns on the TCP writer. Nothing is scanned until OpenEyes activates the installer and adds the
 * built-in and custom installer sets; CloseEyes stops the installer and uninstalls. Installers
 * call AddWatcher and AddVisualizer, which subscribe to each object's events. Watcher events are
 * queued to the writer, and a Destroy event removes its watcher. Refresh asks every tracked
 * watcher and the application watcher to report their state again.
 */
using System.Collections.Generic;
using UnityEngine;
using BridaFen.Vellenex.Watcher;
using BridaFen.Vellenex.Remote;
using BridaFen.Vellenex.DataOutput;
using BridaFen.Vellenex.Visualizer;
using BridaFen.Vellenex.Installer;

namespace BridaFen.Vellenex {

	public class TheAllSeenEye : SingletonComponent<TheAllSeenEye> {

		private HashSet<IWatcher> 						_watchers;
		private HashSet<IWatcherVisualizer> 			_visualizers;

		private DataWriterController 					_mainWriter;
		private MainInstaller 							_mainInstaller;

		private bool									_activeVisualizer;
		private bool 									_eyesOpen;

		private ApplicationWatcher 						_appWatcher;

		private void Awake() {

			_eyesOpen 			= false;
			_activeVisualizer 	= false;

			_watchers			= new HashSet<IWatcher>();
			_visualizers 		= new HashSet<IWatcherVisualizer>();

			_mainInstaller		= gameObject.AddComponent<MainInstaller>();

			// -- App Watcher -- //
			_appWatcher 	= gameObject.AddComponent<ApplicationWatcher>();
			// The application watcher is kept outside _watchers; its events arrive through this
			// subscription, and Refresh reaches it with a separate call.
			_appWatcher.Subscribe(OnWatcherEvent);

			// -- add remote service for remote control -- //
			gameObject.AddComponent<Remote.RemoteControl>();
			SingletonComponent<TCPService>.instance.StartService();

			// -- main writer init -- //
			_mainWriter = gameObject.AddComponent<DataWriterController>();
			// Only the TCP writer is switched on here; the log and file writers stay off until
			// EnableWriter is called for them.
			_mainWriter.EnableWriter(WriterType.TCP, true);
		}

		public void OpenEyes() {

			if (_eyesOpen) {
				return;
			}

			// Activating first starts the install coroutine. Its first pass finds no installers;
			// the ones added next are picked up 0.25 s later, because the coroutine walks the
			// installer dictionary afresh on each pass.
			_mainInstaller.Active = true;
			_mainInstaller.InstallUUISet();
			_mainInstaller.InstallUnitySet();
			_mainInstaller.InstallVisualizerSet();
			_mainInstaller.InstallCustomInstallers();

			_eyesOpen = true;
		}

		public void CloseEyes() {

			if (!_eyesOpen) {
				return;
			}

			// Deactivating stops the coroutine, so no install pass runs against installers being
			// torn down.
			_mainInstaller.Active = false;
			_mainInstaller.Uninstall();

			_eyesOpen = false;
		}

		public bool EyesState{
			get { return _eyesOpen; }
		}

		// -- properties -- //

		public int WatchersCount{ get{ return _watchers.Count; } }
		public int VisualizersCount{ get{ return _visualizers.Count; } }
		public DataWriterController Writer{ get{ return _mainWriter; } }
		public HashSet<IWatcher> Watchers{ get{ return _watchers; } }
		public HashSet<IWatcherVisualizer> Visualizers{ get{ return _visualizers; } }

		public bool EnableVisualizer{
			get{ return _activeVisualizer; }
			set{ 
				_activeVisualizer = value;
				// Visualizers already registered get the new state here; ones created later read
				// it in BaseVisualizerInstaller.
				foreach(IWatcherVisualizer visualizer in _visualizers)
					visualizer.Enable = _activeVisualizer;
			}
		}
		// -- end properties -- //
	
		public void Refresh() {

			foreach (IWatcher watcher in _watchers) {
				watcher.RefreshState();
			}

			_appWatcher.RefreshState();
		}

		// -- handle watcher events -- //

		private void OnWatcherEvent(WatcherEvent wevent) {

			// Watcher events take the queued path, so they reach the writers on the next Update
			// and are dropped while the controller is disabled.
			_mainWriter.WriteData(wevent);

			// A Destroy event unsubscribes and forgets its watcher, so _watchers does not keep
			// destroyed objects.
			if (wevent.EventType == WatcherEventType.Destroy) {
				RemoveWatcher(wevent.Source);
			}
		}

		private void OnWatcherEvent(ApplicationEvent appEvent) {
			// Application events bypass the queue, the controller flag and every writer's own
			// Enable flag.
			_mainWriter.ForceWriteData(appEvent);
		}

		// -- end -- //

		// emitted event handlers for visualizers

		private void OnVisualizerDestroyed(IWatcherVisualizer visualizer) {
			RemoveVisualizer(visualizer);
		}

		// end emitted event handlers

		public MainInstaller Installer{
			get { return _mainInstaller; }
		}

		// -- manage watchers / visualizers -- //
		public void AddVisualizer(IWatcherVisualizer visualizer) {

			if (visualizer == null) {
				Debug.LogWarning("[TheAllSeenEye][AddVisualizer] Visualizer is null");
				return;
			}

			if (_visualizers.Contains(visualizer)) {
				Debug.LogWarning("[TheAllSeenEye][AddVisualizer] Visualizer already added");
				return;
			}

			_visualizers.Add(visualizer);
			// The destroy callback lets a visualizer drop itself from the set when it goes away.
			visualizer.SubscribeOnDestroy(OnVisualizerDestroyed);
		}

		public void RemoveVisualizer(IWatcherVisualizer visualizer) {

			if (visualizer == null) {
				Debug.LogWarning("[TheAllSeenEye][RemoveVisualizer] Visualizer is null");
				return;
			}

			if (!_visualizers.Contains(visualizer)) {
				Debug.LogWarning("[TheAllSeenEye][RemoveVisualizer] Visualizer already removed");
				return;
			}

			_visualizers.Remove(visualizer);
			visualizer.UnsubscribeOnDestroy(OnVisualizerDestroyed);
		}

		public void AddWatcher(IWatcher watcher) {

			if (watcher == null) {
				Debug.LogWarning("[TheAllSeenEye][AddWatcher] Watcher is null");
				return;
			}

			if (_watchers.Contains(watcher)) {
				Debug.LogWarning("[TheAllSeenEye][AddWatcher] Watcher already added");
				return;
			}

			_watchers.Add(watcher);
			watcher.Subscribe(OnWatcherEvent);
		}

		public void RemoveWatcher(IWatcher watcher) {

			if (watcher == null) {
				Debug.LogWarning("[TheAllSeenEye][RemoveWatcher] Watcher is null");
				return;
			}

			if (!_watchers.Contains(watcher)) {
				Debug.LogWarning("[TheAllSeenEye][AddWatcher] Watcher already removed");
				return;
			}

			_watchers.Remove(watcher);
			watcher.Unsubscribe(OnWatcherEvent);
		}
		// -- end add / remove -- //

	}

}
