using System;
using System.Collections;
using UnityEngine;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Lives for the whole session: downloads master data and hosts coroutines that must outlive a
/// scene.
/// </summary>
public class StartupManager : Singleton<StartupManager>
{
	/// <summary>
	/// Downloads master data of the given version (client_master.bin), reads it and puts it in the
	/// model store, then calls onComplete. Dev servers serve it themselves; others use the CDN.
	/// </summary>
	public IEnumerator DownloadDataModel(int version, Action onComplete)
	{
		string baseUrl = AppConfig.IsDevEnvironment(AppConfig.GameServer) || LoginSceneController.UsingCustomURL ? AppConfig.GetEnvUrl() : AppConfig.cdnURL;
		string url = string.Format("{0}/masterdata/{1}/{2}", baseUrl.TrimEnd('/'), version, AppConfig.masterdataName);
		Log.Info("Downloading master data {0}", url);
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Log.Error("Master data download failed: {0} {1}", url, www.error);
			// As the request path offers for a lost connection: the popup's retry downloads again.
			StandardPopupDataModel data = StandardPopupDataModel.ConnectionError(() => StartCoroutine(DownloadDataModel(version, onComplete)));
			Singleton<MVPStack>.Instance.Push(new Popup(data, data.scene), Singleton<MVPStack>.Instance.IsLoading ? StackBehaviour.WaitCurrentScene : StackBehaviour.None);
			yield break;
		}
		MasterData masterData = new MasterData();
		masterData.Read(new TBinaryProtocol(new TMemoryBuffer(www.bytes)));
		SuperNovaModelManager.Instance.Set(masterData);
		if (onComplete != null)
		{
			onComplete();
		}
	}
}
