using System;
using System.IO;
using Tanuki.Warehouse;
using UnityEngine;

/// <summary>
/// The warehouse: files kept on the game server under /warehouse/, downloaded through
/// WarehouseQueue into the persistent data folder. Auto-downloaded files are named by their
/// checksum, so one already on the device with that checksum is not downloaded again.
/// </summary>
public class WarehouseManager : Singleton<WarehouseManager>
{
	public enum Mode
	{
		// Assets come from the editor's project folder; nothing is downloaded.
		EditorOnly,
		Remote,
	}

	public static string BaseURL
	{
		get { return AppConfig.GetEnvUrl() + "/warehouse/"; }
	}

	/// <summary>Downloads the named file and answers its bytes.</summary>
	public Promise<byte[]> BytesForFile(string filename)
	{
		Promise<byte[]> promise = new Promise<byte[]>();
		WarehouseQueue.Request request = new WarehouseQueue.Request { assetURL = BaseURL + filename, assetName = filename, ignoreHash = true };
		Singleton<WarehouseQueue>.Instance.Enqueue(request, response =>
		{
			if (response.error != null)
			{
				promise.Fail(new ApplicationException(response.error));
			}
			else
			{
				promise.Succeed(File.ReadAllBytes(response.assetBundlePath));
			}
		});
		return promise;
	}

	/// <summary>Brings the entry's file onto the device and answers its path.</summary>
	public Promise<string> AutodownloadFile(WarehouseEntry entry)
	{
		Promise<string> promise = new Promise<string>();
		string path = Application.persistentDataPath + "/" + entry.Checksum;
		if (File.Exists(path) && string.Compare(HashUtility.MD5(path), entry.Checksum, StringComparison.InvariantCultureIgnoreCase) == 0)
		{
			promise.Succeed(path);
			return promise;
		}
		WarehouseQueue.Request request = new WarehouseQueue.Request { assetURL = BaseURL + entry.Checksum, assetName = entry.Checksum, hash = entry.Checksum };
		Singleton<WarehouseQueue>.Instance.Enqueue(request, response =>
		{
			if (response.error != null)
			{
				promise.Fail(new ApplicationException(response.error));
			}
			else
			{
				promise.Succeed(response.assetBundlePath);
			}
		});
		return promise;
	}
}
