using System.Collections.Generic;
using UnityEngine;

namespace BridaFen.Vellenex.Installer {

	/// <summary>
	/// Tracks the live set of components of type T in the scene. Subclasses are told when a
	/// component appears, when it disappears, and when everything is uninstalled.
	/// </summary>
	public abstract class BaseComponentDetector<T> : MonoBehaviour, IInstaller where T : Component {

		private T[] 			_components;
		private HashSet<T>	 	_currentComponents;
		private HashSet<T>		_foundComponents;
		private List<T>			_toDelete;

		protected abstract void ProcessNewInstall(T component);
		protected abstract void ProcessDestroyedComponent(T Component);
		protected abstract void ProcessUninstall(T component);

		private void Awake() {
			_currentComponents 	= new HashSet<T>();
			_foundComponents 	= new HashSet<T>();
			_toDelete			= new List<T>();
		}

		public HashSet<T> CurrentComponents{
			get{ return _currentComponents; }
		}

		public void Install() {

			// Inactive objects are not returned, so disabled UI shows up as removed.
			T[] components = FindObjectsOfType<T>();

			if (components == null) {
				return;
			}

			// If nothing is found, a removal pass still runs, so previously tracked
			// components are dropped from the current set.
			if(components.Length == 0){
				AddToFound(components);
				UpdateCurrentComponents();
				return;
			}

			// FindObjectsOfType returns a new array on each call, so this reference check only
			// matches when the same array is passed again.
			if (_components == components) {
				return;
			}

			AddToFound(components);
			UpdateCurrentComponents();
		}

		public void Uninstall() {

			foreach (T component in _currentComponents) {
				ProcessUninstall(component);
			}

			_currentComponents.Clear();
		}

		public void Destroy() {
			Destroy(this);
		}

		protected void AddToFound(T[] array) {

			_foundComponents.Clear();

			for (int i = 0; i < array.Length; i++) {
				_foundComponents.Add(array[i]);
			}

			_components = array;
		}

		/// <summary>
		/// Additions are processed first. Deletions are collected in a list and processed
		/// afterwards, because a HashSet cannot be changed while it is being enumerated.
		/// </summary>
		protected void UpdateCurrentComponents() {

			// first update all newly found components
			foreach (T component in _foundComponents) {
				if (!_currentComponents.Contains(component)) {
					_currentComponents.Add(component);
					ProcessNewInstall(component);
				}
			}

			// update "to delete" objects collection
			foreach (T component in _currentComponents) {
				if (!_foundComponents.Contains(component)) {
					_toDelete.Add(component);
				}
			}


			// remove all elements that need to be deleted
			for (int i = 0; i < _toDelete.Count; i++) {
				_currentComponents.Remove(_toDelete[i]);
				ProcessDestroyedComponent(_toDelete[i]);
			}

			// clear "to delete" collection
			_toDelete.Clear();
		}

	}

}
