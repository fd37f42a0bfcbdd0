using System;
using UnityEngine;

/// <summary>
/// Loads one asset of type T and hands it to OnLoad; the last loaded asset is kept until the
/// next load or Clear. A GameObject instance is destroyed when it is cleared.
/// </summary>
public class InstanceProxy<T> : BaseProxy<T> where T : UnityEngine.Object
{
	public Action<T> OnLoad;

	private T instance;

	public T GetInstance()
	{
		return instance;
	}

	protected override void ProcessAsset(T asset, bool wasImmediate)
	{
		instance = asset;
		if (OnLoad != null)
		{
			OnLoad(asset);
		}
	}

	protected override void ClearAsset()
	{
		if (instance is GameObject)
		{
			Destroy(instance);
		}
		instance = null;
	}
}
