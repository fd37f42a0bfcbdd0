/*
 * Holds one map tile's state: its Id, position key, area type, the units standing on it and the
 * units that may move there. Units stack on the tile's world position at z -4, -4.01 and so on by
 * list index. Each change re-stacks them and may reveal a castle prop once a unit's team treats
 * the tile as the enemy base. GameObject must be assigned before SetSelectable, SetUnit or the
 * unit position methods are used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TileData
{
	public int TileId;
	public string Pos;
	public int AreaType;
	public TileProp TilePropReference;
	private bool isSelectable = false;
	private GameObject gameObject;
	private List<UnitData> units = new List<UnitData>();
	private List<UnitData> movableUnits = new List<UnitData>();

	public TileData(int tileId, string pos, int areaType)
	{
		TileId = tileId;
		Pos = pos;
		AreaType = areaType;
	}

	public TileProp.PropType AreaTypeEnum { get { return (TileProp.PropType)AreaType; } }

	public bool IsEnemyCastle(Const.Team team)
	{
		// Player units treat EnemyBase as the enemy castle, and enemy units treat MyBase as the
		// enemy castle.
		return (team == Const.Team.Player && AreaTypeEnum == TileProp.PropType.EnemyBase) ||
			   (team == Const.Team.Enemy && AreaTypeEnum == TileProp.PropType.MyBase);
	}

	public List<UnitData> Units { get { return units; } }

	public List<UnitData> MovableUnits { get { return movableUnits; } }

	public bool IsSelectable { get { return isSelectable; } }
	
	public GameObject GameObject {
		get { return gameObject; }
		set
		{ 
			gameObject = value;
			// Requires a non-null object that has a StageTile, and stamps this tile's Id onto that
			// component.
			StageTile stageTile = value.GetComponent<StageTile>();
			stageTile.TileId = TileId;
		}
	}

	public void SetSelectable(bool isSelectable)
	{
		this.isSelectable = isSelectable;
		StageTile stageTile = GameObject.GetComponent<StageTile>();
		stageTile.SetTargetAnimation(isSelectable);
	}

	public void AddMovableUnit(UnitData unit)
	{
		movableUnits.Add(unit);
	}

	public void ResetMovableUnits()
	{
		movableUnits.Clear();
	}

	public Vector3 GetUnitPosition()
	{
		Vector3 pos = GameObject.transform.position;
		// Uses Count as the next free slot: with two units already present it returns z -4.02.
		return new Vector3(pos.x, pos.y, -4 - (units.Count * 0.01f));
	}

	public void RemoveUnit(UnitData unit)
	{
		units.Remove(unit);
		RefreshUnitOrder();
	}

	public void SetUnit(UnitData unit)
	{
		// The position is set even when the unit is already listed, but the unit is not added
		// twice.
		unit.GameObject.transform.position = GetUnitPosition();
		if (units.Contains(unit)) return;
		units.Add(unit);
		RefreshUnitOrder();
	}

	public void RefreshUnitOrder()
	{
		Vector3 pos = GameObject.transform.position;
		for (int i = 0; i < units.Count; i++)
		{
			units[i].GameObject.transform.position = new Vector3(pos.x, pos.y, (-4 - (i * 0.01f)));
		}

		HandleCastleReveal();
	}

	void HandleCastleReveal()
	{
		// Only castle props with at least one unit are checked, and a reveal is never undone here.
		if (TilePropReference == null || !TilePropReference.IsCastle)
			return;
		
		if (units == null || units.Count == 0)
			return;

		var isEnemyCastle = false;

		foreach (var unit in units)
		{
			if (IsEnemyCastle((Const.Team)unit.Data.Team))
			{
				isEnemyCastle = true;
				break;
			}
		}

		if (isEnemyCastle)
		{
			TilePropReference.Reveal(true);
		}
	}
}
