/*
 * Sets a tile's terrain sprite and decides whether a castle tile is revealed through fog of war.
 * Only MyBase and EnemyBase count as castles; for every other type, SetHighlightType switches both
 * fog components off.
 */
using BB2.FogOfWar;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]

public class TileProp : MonoBehaviour
{
	/// <summary>
	/// MyBase is 1 and later values count up from it, so TileData's integer AreaType casts directly
	/// to these values.
	/// </summary>
	public enum PropType
	{
		MyBase = 1,
		EnemyBase,
		Field,
		Mountain,
		Forest,
		River,
		Fortress,
	}

	private PropType type;
	public FogOfWarRevealer fogOfWarRevealer;
	public FogOfWarVisibilityChecker fogOfWarVisibilityChecker;
	public Sprite[] sprites;

	public PropType Type
	{
		get { return type; }
		set
		{ 
			type = value;
			SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
			// The sprite index is the type minus one: MyBase uses sprites[0] and Fortress uses
			// sprites[6].
			spriteRenderer.sprite = sprites[(int)type-1];
		}
	}


	public bool IsCastle { get { return type == PropType.MyBase || type == PropType.EnemyBase; } }

	public void SetHighlightType(ThriftMasterData.StageInfo stageInfo)
	{
		if (stageInfo.MapVisibilityEnumType == Const.MapVisibilityType.NONE || !IsCastle)
		{
			fogOfWarRevealer.enabled = fogOfWarVisibilityChecker.enabled = false;
			return;
		}

		// MyBase follows the ally rules and EnemyBase the enemy rules; CASTLE or ALL reveals the
		// prop.
		Const.MapVisibilityHighlightType visibilityHighlightType = type == PropType.MyBase ?
																   stageInfo.AllyMapVisibilityHighlightEnumType :
																   stageInfo.EnemyMapVisibilityHighlightEnumType;

		bool shouldReveal = visibilityHighlightType == Const.MapVisibilityHighlightType.CASTLE || visibilityHighlightType == Const.MapVisibilityHighlightType.ALL;
		Reveal(shouldReveal);
	}

	public void Reveal(bool state)
	{
		// True enables the revealer in Revealed mode; false disables it and sets it to Visible.
		fogOfWarRevealer.RevealType = state ? RevealedStatus.Revealed : RevealedStatus.Visible;
		fogOfWarRevealer.enabled    = state;
		fogOfWarRevealer.UpdatePosition();
	}
}
