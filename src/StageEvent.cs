/*
 * Defines the JSON shape of one server stage event: an integer type, an untyped payload, and
 * nested payload classes whose JsonProperty keys mirror the server's fields. StageEventHandler
 * casts Type to EventType and reads the matching class through GetContents; some classes serve
 * several events.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;


/// <summary>
/// One server-sent event: Type selects which nested class Contents should be read as via
/// GetContents.
/// </summary>
public class StageEvent 
{
	/// <summary>
	/// Read for both MoveEnemy and EnemyAttack: the move animates only when IsMove is true, and
	/// only EnemyAttack checks IsBattle. Prepare uses PrevTileId to put the unit back before
	/// replay.
	/// </summary>
	public class MoveEnemy {
		[JsonProperty("isMove")]		public bool										IsMove;
		[JsonProperty("sourceUnitId")]	public int										SourceUnitId;
		[JsonProperty("targetUnitIds")]	public int[]									TargetUnitIds;
		[JsonProperty("prevTileId")]	public int										PrevTileId;
		[JsonProperty("nextTileId")]	public int										NextTileId;
		[JsonProperty("isBattle")]		public bool										IsBattle;
	}
	public class StageCutin {
		[JsonProperty("cutinPath")]		public string									CutinPath;
		[JsonProperty("title")]			public string									Title;
	}

	/// <summary>
	/// CutinType is cast to the cut-in manager's EventCutin enum and shown with CharacterId.
	/// </summary>
	public class CharacterCutin {
		[JsonProperty("cutinType")]		public int										CutinType;
		[JsonProperty("charId")]		public int										CharacterId;
	}
	public class RegionClear {
		[JsonProperty("regionId")]		public int										RegionId;
	}
	
	/// <summary>
	/// StageWin contents are read as this class; StageLose contents are read as a subclass that
	/// adds a defeat type.
	/// </summary>
	public class StageResult {
		[JsonProperty("stageId")]		public int										StageId;
		[JsonProperty("regionId")]		public int										RegionId;
		[JsonProperty("worldId")]		public int										WorldId;
		[JsonProperty("xp")]			public int										Xp;
		[JsonProperty("stageCleared")]	public bool										StageCleared;
		[JsonProperty("stageFirstClear")]	public bool									StageFirstClear;
		[JsonProperty("regionFirstClear")]	public bool									RegionFirstClear;
		[JsonProperty("worldFirstClear")]	public bool									WorldFirstClear;
		[JsonProperty("gold")]			public ExtraResult.ItemContents				Gold;
		/// <summary>
		/// Keyed by string because JSON object keys are strings; each value lists a unit's
		/// characters with stats before and after the stage.
		/// </summary>
		[JsonProperty("units")]			public Dictionary<string,StageUnitResult>	Units;
		[JsonProperty("altModeId")]		public int									AltModeId;

		/// <summary>
		/// Holds a character's stats before or after the stage, so level-up display can compare
		/// them.
		/// </summary>
		public class StageCharacterResultStats {
			[JsonProperty("level")]			public int										Level;
			[JsonProperty("level_limit")]	public int										LevelLimit;
			[JsonProperty("xp")]			public int										Xp;
			[JsonProperty("hp")]			public int										Hp;
			[JsonProperty("attack")]		public int										Attack;
			[JsonProperty("defense")]		public int										Defense;
			[JsonProperty("wisdom")]		public int										Wisdom;
		}

		public class UnitCharResult {
			[JsonProperty("id")]			public int										Id;
			[JsonProperty("before")]		public StageCharacterResultStats				Before;
			[JsonProperty("after")]			public StageCharacterResultStats				After;
			[JsonProperty("is_levelup")]	public bool isLevelUp;
		}

		public class StageUnitResult {
			[JsonProperty("unitId")]		public int										UnitId;
			[JsonProperty("chars")]			public UnitCharResult[]							Chars;
		}
	}

	/// <summary>
	/// The whole object is handed to the chapter-clear popup as its reward info.
	/// </summary>
	public class RewardDialog {
		[JsonProperty("rewards")]		public RewardDesc[]								Rewards;
	}
	
	/// <summary>
	/// These values feed the stage result popup, and the event queue waits until that popup closes.
	/// </summary>
	public class StarDialog {
		[JsonProperty("earnedStars")]	public int										Stars;
		[JsonProperty("starsBefore")]	public int										StarsBefore;
		[JsonProperty("squadEpMultiplier")]	public float								SquadEpMultiplier;
	}

	public class RandomDropsDialog {
		[JsonProperty("randomDrop")]		public GachaResponse.GachaResult[]			RandomDrop;
		[JsonProperty("randomDropExtra")]	public GachaResponse.GachaResult[]			RandomDropExtra;
	}
	

	/// <summary>
	/// AppearUnit and DisappearUnit read just UnitId from this; inside a StageEffect each entry
	/// gives the tile, path and value for one tile animation.
	/// </summary>
	public class TileEffect {
		[JsonProperty("tileId")]		public int										TileId;
		[JsonProperty("unitId")]		public int										UnitId;
		[JsonProperty("effectValue")]	public int										EffectValue;
		[JsonProperty("effectPath")]	public string									EffectPath;
	}
	
	/// <summary>
	/// PlayStageEffect walks the groups in array order and each group's tiles one at a time,
	/// waiting on each animation, with ShowValue applied to every tile.
	/// </summary>
	public class StageEffect {
		[JsonProperty("tileEffects")]	public TileEffectDictionary[]					TileEffects;
		[JsonProperty("showValue")]		public bool										ShowValue;
		[JsonProperty("name")]			public string									Name;

		public class TileEffectDictionary {
			[JsonProperty("tiles")]			public Dictionary<string, TileEffect>		Tiles;
		}
	}


	public class CooperationAttackEffect {
	[JsonProperty("sourceUnitId")]	public int										SourceUnitId;
	[JsonProperty("targetUnitId")]	public int										TargetUnitId;
	/// <summary>
	/// Before and after HP are sent as integer rates, not absolute HP.
	/// </summary>
	[JsonProperty("beforeHPRate")]	public int										BeforeHPRate;
	[JsonProperty("afterHPRate")]	public int										AfterHPRate;
	[JsonProperty("tileId")]		public int										TileId;
	[JsonProperty("damage")]		public int										Damage;
	}
	public class CooperationAttack {
		[JsonProperty("attackList")]	public List<CooperationAttackEffect>			AttackList;
		[JsonProperty("damage")]		public int										Damage;
		[JsonProperty("moveUnitId")]	public int										MoveUnitId;
	}
	
	public class CutinEvent {
		[JsonProperty("cutin_id")]		public int										CutinId;
	}
	

	/// <summary>
	/// Cast to EventType by the handler; a value with no case plays nothing there but still raises
	/// EventExecuted.
	/// </summary>
	[JsonProperty("type")]			public int											Type										{ get; set; }
	/// <summary>
	/// Json.NET fills an object-typed property with a parsed JSON token, not a payload class, so it
	/// is read through GetContents.
	/// </summary>
	[JsonProperty("contents")]		public object										Contents									{ get; set; }
	
	/// <summary>
	/// Values must match the integers the server sends in Type; renumbering breaks event dispatch.
	/// </summary>
	public enum EventType
	{
		StageStart = 1,
		StageWin = 2,
		StageLose = 3,
		StartPlayerTurn = 4,
		StartEnemyTurn = 5,
		Battle = 6,
		MovePlayer = 7,
		MoveEnemy = 8,
		EnemyAttack = 9,
		PlayerCooperationAttack = 10,
		EnemyCooperationAttack = 11,
		StageCutin = 12,
		OverLimitTurn = 13,
		AppearUnit = 14,
		DisappearUnit = 15,
		RewardDialog = 16,
		CutinEvent = 17,
		StageEffect = 18,
		StageContinue = 19,
		CharacterCutin = 20,
		StarDialog = 21,
		RandomDrop = 22,
		/// <summary>
		/// Its contents are read as a RaidBossInstance rather than a class nested here.
		/// </summary>
		RaidBossFound = 23,
	}
	
	/// <summary>
	/// Contents arrives as an untyped object, so it is serialized back to JSON and deserialized as
	/// T; T must match the event Type.
	/// </summary>
	public T GetContents<T>() {
		// Each call parses afresh and returns a new object; a key absent from the payload leaves
		// its field at the default.
		return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(Contents));
	}
}
