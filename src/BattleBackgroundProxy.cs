/*
 * Loads a battle background prefab by id and runs BBUtils.ChangeChildrenLayer on this object once
 * each asset is processed.
 */
using UnityEngine;

public class BattleBackgroundProxy : PrefabProxy
{
	private string backgroundId;

	public string BackgroundId 
	{
		get
		{
			return backgroundId;
		}
		set 
		{
			this.backgroundId = value;
			// A null or empty id is stored without loading anything, so the current background
			// stays in place.
			if( !string.IsNullOrEmpty( this.backgroundId ) )
			{
				Load( this.backgroundId );
			}
		}
	}

	public void Load (string bgId)
	{
		ChangeAsset ( AssetPath.GetBattleBackgroundAssetPath (bgId));
	}

	protected override void ProcessAsset(GameObject asset, bool wasImmediate)
	{
		base.ProcessAsset(asset, wasImmediate);

		BBUtils.ChangeChildrenLayer (gameObject);
	}
}
