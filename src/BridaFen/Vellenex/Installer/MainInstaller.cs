using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BridaFen.Vellenex.Installer {

	/// <summary>
	/// Main Installer. 
	/// This component will take care of gathering all the available components in the game unity scene.
	/// It will periodically call the install method from the IInstaller interfaced implemented components.
	/// - BaseComponentDetector class is the one expected to be created in order to unify the code when implementing a new installer
	/// </summary>
	public class MainInstaller : MonoBehaviour {

		private GameObject						_installersContainer;		// dummy empty gameobject

		private HashSet<System.Type>			_customInstallers;			// all installers (types) that are going to be attached at the olay stage. Assigned by the developer
		private Dictionary<System.Type, IInstaller> 	_installers;			// all the created (for real) installers components. Runs install periodically

		private WaitForSeconds					_installDelay;
		private bool 							_active;					// activate or not the main install process. The install coroutine checks this value periodically before running each installer

		private IEnumerator						_installCoroutine;			// the install coroutine itself

		private void Awake() {
			
			// Scenes are rescanned every 0.25 s, which is 4 times a second, so new elements show
			// up within about a quarter second.
			_installDelay			= new WaitForSeconds(0.25f);
			_customInstallers 		= new HashSet<System.Type>();
			_installers 			= new Dictionary<System.Type, IInstaller>();

			AddContainer();
		}

		// helper, add empty dummy gameobject to use as installers container
		private void AddContainer() {

			// Installers sit on a child object, so they are kept apart from the eye's own
			// components and removed as one group.
			_installersContainer 							= new GameObject("Installers");
			_installersContainer.transform.parent 			= gameObject.transform;
			_installersContainer.transform.localScale 		= Vector3.one;
			_installersContainer.transform.localPosition 	= Vector3.zero;
			_installersContainer.transform.localRotation 	= Quaternion.identity;
		}

		// Install Unity related classes.
		// - BoxColliders (2)
		// - Normal (3D,2D)
		public void InstallUnitySet() {
			AddInstaller<BoxColliderWatcherInstaller>();
			AddInstaller<BoxCollider2DWatcherInstaller>();
		}

		// Install Visualizers (2D labels + screen rect)
		public void InstallVisualizerSet() {
			AddInstaller<LabelWatcherVisualizerInstaller>();
			AddInstaller<FrameWatcherVisualizerInstaller>();		// current rect - all interactable UI
			AddInstaller<VisibleFrameWatcherVisualizerInstaller>();	// visible rect - all UI watchers
		}
			
		// Install UUI
		public void InstallUUISet() {
			
			AddInstaller<ButtonWatcherInstaller>();
			AddInstaller<InputFieldWatcherInstaller>();
			AddInstaller<ScrollbarWatcherInstaller>();
			AddInstaller<ScrollRectWatcherInstaller>();
			AddInstaller<SliderWatcherInstaller>();
			AddInstaller<ToggleWatcherInstaller>();
		}

		/// <summary>
		/// Types are registered with RegisterCustomInstaller. Calling this twice without Uninstall
		/// in between adds a key that already exists and throws.
		/// </summary>
		public void InstallCustomInstallers() {
			foreach(System.Type type in _customInstallers) {
				Component component = _installersContainer.AddComponent(type);
				_installers.Add(type, (IInstaller) component);
			}
		}

		/// <summary>
		/// This stops the coroutine before uninstalling. Otherwise an Install could run halfway
		/// through the teardown.
		/// </summary>
		public void Uninstall() {

			_active = false;

			StopInstallProcess();

			// Each installer removes its own watchers first and then destroys itself. The
			// dictionary is cleared only after the loop, so it is not modified while it is being
			// enumerated.
			foreach (IInstaller installer in _installers.Values) {
				installer.Uninstall();
				installer.Destroy();
			}

			_installers.Clear();
		}

		public bool Active {
			get { return _active; } 
			set { 
				
				_active = value;

				if (_active) {
					StartInstallProcess();
				} else {
					StopInstallProcess();
				}
			}
		}

		/// <summary>
		/// This only records the type. No component is created until InstallCustomInstallers runs.
		/// </summary>
		public void RegisterCustomInstaller<T>() where T : Component, IInstaller {

			System.Type type = typeof(T);

			if (_customInstallers.Contains(type)) {
				Debug.LogWarning("[MainInstaller][RegisterInstaller] Installer Already Added [" + type + "]");
				return;
			}

			_customInstallers.Add(type);
		}

		public void AddInstaller<T>() where T : Component, IInstaller {

			System.Type type = typeof(T);

			if (_installers.ContainsKey(type)) {
				Debug.LogWarning("[MainInstaller][AddInstaller] Installer Already Added [" + type + "]");
				return;
			}

			T installer = _installersContainer.AddComponent<T>();
			_installers.Add(type, installer);
		}

		public void RemoveInstaller<T>() where T : Component, IInstaller {

			System.Type type = typeof(T);

			if(!_installers.ContainsKey(type)){
				Debug.LogWarning("[MainInstaller][RemoveInstaller] No installers found with the type [" + type + "]");
				return;
			}

			// The installer is taken out of the dictionary first, so the coroutine does not call
			// Install on it while it is being torn down.
			IInstaller installer = _installers[type];
			_installers.Remove(type);
			installer.Uninstall();
			installer.Destroy();
		}

		// -- helper methods to start/stop the install coroutine -- //
		private void StopInstallProcess() {
			if (_installCoroutine != null) {
				StopCoroutine(_installCoroutine);
				_installCoroutine = null;
			}
		}

		/// <summary>
		/// A coroutine is never started twice. Setting Active true while it is already running
		/// keeps the existing loop.
		/// </summary>
		private void StartInstallProcess() {
			if (_installCoroutine == null) {
				_installCoroutine = InstallCoroutine();
				StartCoroutine(_installCoroutine);
			}
		}

		/// <summary>
		/// The loop checks _active once per tick, so it ends at most one delay after _active turns
		/// false. Adding installers during the foreach would throw, so AddInstaller must not be
		/// called from inside an Install.
		/// </summary>
		private IEnumerator InstallCoroutine() {

			while (_active) {

				foreach (IInstaller installer in _installers.Values) {
					installer.Install();
				}

				yield return _installDelay;
			}
		}
	}

}
