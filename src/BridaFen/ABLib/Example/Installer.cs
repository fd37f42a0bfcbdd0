/*
 * Test component that starts the example manager on Start. It builds the bundle base URL from a
 * format string and logs any initialization error.
 */
using BridaFen.DownloadModule;
using UnityEngine;

namespace BridaFen.ABLib.Example
{
	public class Installer : MonoBehaviour
	{
        [SerializeField]
        string _baseUrl = "http://127.0.0.1:8000";

		[SerializeField]
		string _urlFormat = "{0}/{{0}}/{{2}}";

		[SerializeField]
		int _concurency = 1;

        [SerializeField] 
        int _cleanupWarningPeriod = 20;

        [SerializeField] 
        int _autoCleanupTreshold = 100;

		void Awake()
		{
			const string msg = "/!\\ DO NOT USE THIS COMPONENT IN PRODUCTION, THIS IS MEANT FOR TESTING /!\\"; 
			Debug.LogError(msg);
		}

		private void Start()
		{
			AssetBundleManager.Instance.Initialize(
				string.Format(_urlFormat, _baseUrl),
				AssetBundleLoadConfiguration.PlatformFolderForAssetBundles,
				_concurency,
                _cleanupWarningPeriod,
                _autoCleanupTreshold,
                _baseUrl + "/" + AssetBundleLoadConfiguration.IndexFileName,
				new Checksum(),
				e =>
				{
					// Failures are logged only, so the manager stays uninitialized and Loader
					// keeps waiting.
					if (e != null)
					{
						Debug.unityLogger.LogException(e);
						return;
					}
				});
		}
	}
}
