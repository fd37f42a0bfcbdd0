/*
 * Shows a thumbnail that is either a texture or a prefab, picked by the file extension of the
 * asset path built from category, product type, id and character asset type. While the asset
 * loads, objectPreloader shows placeholder objects. A coroutine on the ItemThumbnailManager
 * singleton waits for the proxy, returns those placeholders to the pool, and hands the RawImage or
 * prefab to OnComplete, which invokes OnCompleteCb. LoadDefaultThumbForObject shows only the
 * defaultObjectLoader placeholder, so each entry point first returns the other loader's objects to
 * the pool.
 */
using BridaFen.MVP;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CommonThumbnail : MonoBehaviour {

	public enum ObjectType {
		Texture,
		Prefab
	}

	[SerializeField]
	protected TextureProxy baseImage;

	[SerializeField]
	protected PrefabProxy prefabProxy;

	[SerializeField]
	ThumbnailObjectPreloader objectPreloader;

	[SerializeField]
	ThumbnailObjectPreloader defaultObjectLoader; 

	public Action<ObjectType, UnityEngine.Object> OnCompleteCb;
	
	private void Clean()
	{
		if (baseImage != null) 
		{
			baseImage.Clear();
		}
		if (prefabProxy != null) 
		{
			prefabProxy.Clear();
		}
	}

	public virtual void LoadImage(Const.ImageCategory imageCategory, Const.ProductType productType, int id,
	                              Const.CharacterAssetType characterAssetType = Const.CharacterAssetType.Face)
	{
		Clean();
		defaultObjectLoader.ReturnObjectsToPool();
		objectPreloader.SetPreLoadGo(productType, characterAssetType);

		var path = AssetPath.GetImageAssetPath(imageCategory, productType, id, characterAssetType);
		var extension = Path.GetExtension(path);
		// Contains rather than equality, so ".png" and ".prefab" both match; an extension that
		// matches neither starts no coroutine, and objectPreloader's objects are then not returned
		// to the pool here.
		if (extension.Contains("png"))
		{
			ProcessTexture(path);
		}
		else if (extension.Contains("prefab"))
		{
			ProcessPrefab(path);
		}
	}

	public void LoadDefaultThumbForObject(Const.ProductType productType, Const.CharacterAssetType characterAssetType)
	{
		Clean();
		objectPreloader.ReturnObjectsToPool();
		defaultObjectLoader.SetPreLoadGo(productType, characterAssetType);
	}

	private void ProcessTexture(string path)
	{
		baseImage.ChangeAsset(path);
		Singleton<ItemThumbnailManager>.Instance.StartCoroutine(WaitAndRemovePreloadObject(ObjectType.Texture, baseImage.WaitForLoad())); 
	}

	private void ProcessPrefab(string path)
	{
		prefabProxy.ChangeAsset(path);
		Singleton<ItemThumbnailManager>.Instance.StartCoroutine(WaitAndRemovePreloadObject(ObjectType.Prefab, prefabProxy.WaitForLoad())); 
	}
		
	IEnumerator WaitAndRemovePreloadObject(ObjectType objectType, IEnumerator waitCoroutine)
	{
		// Since the coroutine runs on the ItemThumbnailManager, it does not stop when this
		// GameObject is deactivated; the steps below run only after the proxy's wait finishes.
		yield return Singleton<ItemThumbnailManager>.Instance.StartCoroutine(waitCoroutine);
		objectPreloader.ReturnObjectsToPool();
		
		UnityEngine.Object objectToReturn = null;
		// A Prefab request whose prefabProxy is null falls through to the texture branch and
		// reports the RawImage instead.
		if (objectType == ObjectType.Prefab && prefabProxy != null) 
		{
			objectToReturn = prefabProxy.Prefab;
		}
		else if (baseImage != null)
		{
			objectToReturn = baseImage.GetComponent<RawImage>();
		}
		if (objectToReturn == null)
		{
			Log.Error(string.Format("Unable to return texture object because baseImage or prefabProxy are null for this thumbnail component"), this);
			yield break;
		}

		OnComplete(objectType, objectToReturn);
	}

	protected virtual void OnComplete(ObjectType objectType, UnityEngine.Object objectToReturn)
	{
		if (OnCompleteCb != null)
			OnCompleteCb(objectType, objectToReturn);
	}
}
