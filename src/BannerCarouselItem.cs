/*
 * A carousel item for a banner record: tapping calls the banner redirect, and loading sets up a
 * child gacha limit bar.
 */
using UnityEngine;

using System;
using BridaFen.Common;

public class BannerCarouselItem : CarouselItem<ThriftMasterData.Banner> {

	[SerializeField] private float idleDuration = 6.0f; 
	public override float IdleDuration {
		get { return idleDuration; }
	}


	public override Action CustomOnClick { get { return () => SceneRouter.BannerRedirect (dataObject); } }

	public override void OnItemLoaded(){
		base.OnItemLoaded();
		// The bar is set up only for a positive gacha id, and only if a child has one.
		if (dataObject.GachaId > 0)
		{
			GachaGlobalLimitBarController gachaGlobalLimitController = gameObject.GetComponentInChildren<GachaGlobalLimitBarController>();
			if (gachaGlobalLimitController != null)
			{
				gachaGlobalLimitController.Init(dataObject.GachaId);
			}
		}
	}
}
