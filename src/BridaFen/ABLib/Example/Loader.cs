/*
 * Test component that cycles through the example manager's bundles whose names contain the asset
 * type but not "shared", instantiating the configured asset from each one under an anchor. It
 * waits for initialization and then loads the current index. Each new load destroys the previous
 * instance and cancels the pending operation, and a result that arrives for an operation that has
 * been replaced is destroyed instead of shown. When auto mode is on, each load schedules a step to
 * the next bundle after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BridaFen.ABLib.Example
{
	public class Loader : MonoBehaviour
	{
		#region Reflection
		[SerializeField] private string _assetType = "character";
		[SerializeField] private string _assetName = "full_ab";
		#endregion
		
		[SerializeField]
		private bool _auto;

		[SerializeField]
		private float _autoWaitTime = 2.5f;

		[SerializeField]
		private AssetBundlePriorityType _priority = AssetBundlePriorityType.Medium;

		[SerializeField]
		private Transform _anchor;

		[ContextMenuItem("Load", "LoadCurrent"), SerializeField]
		private int _index = -1;

		[SerializeField]
		private Text _text;
		
		[SerializeField]
		private Text _progress;
		private List<string> _bundles;
		private ICancelableOperation _currentOperation;
		private GameObject _current;

		private void Awake()
		{
			const string msg = "/!\\ DO NOT USE THIS COMPONENT IN PRODUCTION, THIS IS MEANT FOR TESTING /!\\";
			Debug.LogError(msg);
		}

		IEnumerator Start()
		{
			// Wait for ABLib complete initialization
			while (!AssetBundleManager.Instance.Initialized)
				yield return null;

			_bundles = AssetBundleManager.Instance.GetAllNames().Where(a => a.Contains(_assetType) && !a.Contains("shared")).ToList();

			if (_index < 0)
				_index = 0;

			LoadCurrent();
		}
		
		private void LoadCurrent()
		{
			// _index defaults to -1; Start moves it to the first bundle before the first load.
			var assetBundle = _bundles[_index];
			var asset = _assetName;

			if (_current != null)
				Destroy(_current);

			if (_currentOperation != null)
			{
				_currentOperation.Cancel();
				_currentOperation = null;
			}

			if (_text != null)
				_text.text = assetBundle;

			ICancelableOperation currentOperation = null;
			
			// The local copy lets the callback tell whether a newer LoadCurrent has replaced
			// _currentOperation in the meantime.
			currentOperation = _currentOperation = AssetBundleManager.Instance.InstantiateAsset<GameObject>(assetBundle, asset, _priority, OnProgress, (e, go) =>
				{
					if (e != null)
					{
						Debug.unityLogger.LogException(e);
						return;
					}

					if (_currentOperation != currentOperation)
					{
						Destroy(go);
						return;
					}

					go.transform.SetParent(_anchor, false);
					_current = go;
				});

			// Each call starts a new timer, so in auto mode a manual Next adds a second pending
			// advance.
			StartCoroutine(AutoNextCoroutine());
		}

		private void OnProgress(float progress)
		{
			if (_progress != null)
				_progress.text = progress.ToString("P");
		}

		public void ToggleAuto(bool value)
		{
			_auto = value;
			if (_auto)
				StartCoroutine(AutoNextCoroutine());
		}
		
		private IEnumerator AutoNextCoroutine()
		{
			// _auto is checked only at the start, so turning auto off during the wait does not
			// stop the pending Next.
			if (_auto)
			{
				yield return new WaitForSeconds(_autoWaitTime);
				Next();
			}
		}

		public void Next()
		{
			// Wraps past the last bundle. With 4 bundles, index 3 goes to 0.
			_index = (_index + 1) % _bundles.Count;
			LoadCurrent();
		}

		public void Previous()
		{
			// The C# remainder keeps the sign of the dividend. From index 0 with 4 bundles, (0 -
			// 1) % 4 is -1, which the next line turns into 3.
			_index = (_index - 1) % _bundles.Count;
			if (_index < 0)
				_index = _bundles.Count + _index;
			LoadCurrent();
		}
	}
}
