/*
 * Detail model for stored characters. Interactive components are off, storage components are on,
 * and the base is built with null callbacks.
 */
using BridaFen.Common;

public class StorageDetailSceneModel : CommanderDetailModel
{
	public StorageDetailSceneModel(IGamerCharacterStats[] characterStatsList, int startIndex)
		: base(characterStatsList, startIndex, null, null, null, null)
	{
		
	}

	public override bool ShowInteractiveComponents
	{
		get
		{
			return false;
		}
	}

	public override bool ShowStorageComponents
	{
		get
		{
			return true;
		}
	}
}
