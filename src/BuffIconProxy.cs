/*
 * Loads the buff icon SpriteLibrary once from an asset-bundle prefab and hands it to each caller.
 * Requests made while the load is running are queued in _cbList and answered together when
 * WaitAndReturn finishes. Requests after that receive the cached library immediately.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using BridaFen.MVP;

public class BuffIconProxy : Singleton<BuffIconProxy>
{
    private PrefabProxy _prefabProxy;
    private SpriteLibrary _spriteLibrary;

	List<System.Action<SpriteLibrary> > _cbList;
	bool _loading = false;

    public void LoadIconLibrary(System.Action<SpriteLibrary> callback)
    {
        if (_spriteLibrary != null)
		{
			callback(_spriteLibrary);
			return;
        }

        if (_cbList == null)
		{
			_cbList = new List<System.Action<SpriteLibrary> >();
        }

		_cbList.Add(callback);

		if (_loading)
		{
			return;
		}
		_loading = true;

		if(_prefabProxy == null)
		{
			_prefabProxy = this.gameObject.AddComponent<PrefabProxy>();
		}

		_prefabProxy.ChangeAsset("Assets/AssetBundles/Battle/BuffIcons/buffIconLibrary_ab.prefab");

		StartCoroutine(WaitAndReturn());
    }

    IEnumerator WaitAndReturn()
    {
        yield return StartCoroutine(_prefabProxy.WaitForLoad());
        // If the prefab or its SpriteLibrary is missing, the queued callbacks are cleared without
        // being called and _loading resets. The next request then starts a new load.
        _spriteLibrary = _prefabProxy.Prefab != null ? _prefabProxy.Prefab.GetComponent<SpriteLibrary>() : null;

        if (_spriteLibrary != null && _cbList.Count > 0)
        {
            foreach (var item in _cbList)
            {
                item(_spriteLibrary);
            }
        }
        _cbList.Clear();
        _loading = false;
    }
}
