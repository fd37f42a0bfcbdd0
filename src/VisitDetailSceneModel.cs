/*
 * Detail model with interactive and storage components both off, built with null callbacks for the
 * base.
 */
using BridaFen.Common;

public class VisitDetailSceneModel : CommanderDetailModel
{
	public VisitDetailSceneModel(IGamerCharacterStats[] characterStatsList, int startIndex) 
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
			return false;
		}
	}

}
