using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

using BridaFen;

public class InstanceProxy : BaseProxy<GameObject>
{
	public const string kOnPrefabInstantiated = "OnPrefabInstantiated";

	protected GameObject		template;
	protected bool				ready;
	
	//------------------------------------------------------------------------------
	//  IEnumerator implementation
	public IEnumerator WaitForLoad()
	{
		while(!ready) yield return (0);
	}

	//------------------------------------------------------------------------------
	public GameObject Instantiate()
	{
		// if the call is made after the game-object is already destroyed
		if(this == null) return null;
		
		if(template == null) return null;
		
		// instantiate, then ensure the hierarchy
		GameObject go = UnityEngine.Object.Instantiate (template) as GameObject;
		// Parented under this proxy before the broadcast, so the new instance also receives the
		// message.
		transform.MakeChild(go.transform);

		BroadcastMessage (kOnPrefabInstantiated, SendMessageOptions.DontRequireReceiver);

		return go;
	}
	
	//------------------------------------------------------------------------------
	protected override void ClearAsset()
	{
		// we don't yet support un-loading/unsetting it in this way.
		ready = false;
	}
	
	//------------------------------------------------------------------------------
	override protected void ProcessAsset(GameObject asset, bool wasImmediate)
	{
		// template is kept after ClearAsset, so Instantiate still works while ready is false.
		template = asset;
		ready = true;
	}
}
