/*
 * Pairs a stage unit record with its map icon. Assigning GameObject fetches the StageUnitIcon and
 * pushes HP, team and portrait to it, so the team is already set when SetHightLight uses it.
 */
using UnityEngine;

public class UnitData
{
	private GameObject gameObject;
	private StageUnitIcon _unitIcon;
	public readonly GamerCurrentStage.GamerStageUnit Data;

	public UnitData(GamerCurrentStage.GamerStageUnit gamerStageUnit)
	{
		Data = gamerStageUnit;
	}
	
	public GameObject GameObject
	{ 
		get { return gameObject; }
		set
		{ 
			gameObject = value;
			UpdateObject();
		}
	}


	public void UpdateObject()
	{
		if (GameObject != null)
		{
			_unitIcon = GameObject.GetComponent<StageUnitIcon>();
			_unitIcon.SetHp(Data.GetTotalHp());
			_unitIcon.SetTeam((Const.Team)Data.Team);
			_unitIcon.SetPortrait(Data.Leader.CharId);
		}
	}

	public void SetHightLight(ThriftMasterData.StageInfo stageInfo)
	{
		// _unitIcon is set only after a non-null GameObject has been assigned.
		_unitIcon.SetHighlightType(stageInfo);
	}
}
