using UnityEngine;
using ThriftMasterData;
using BridaFen.Common;

public class EnemyStats : CharacterStatsBase
{
	private int enemyLevel;
	private EnemyClass statsCharacter = null;
	private bool isLeader;
	
	public EnemyStats()
		: base(new Character())
	{
		
	}
	
	public EnemyStats(int infoCharacterId, bool isLeader)
		: base(infoCharacterId <= 0 ? new Character() : SuperNovaModelManager.Instance.Get<MasterData>().Character[infoCharacterId])
	{
		statsCharacter = new EnemyClass();
		this.isLeader = isLeader;
	}
	public EnemyStats(int enemyLevel, int infoCharacterId, int statsCharacterId, bool isLeader)
	    : base(SuperNovaModelManager.Instance.Get<MasterData>().Character[infoCharacterId])
	{
		var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
	    this.enemyLevel = enemyLevel;
	    statsCharacter = masterData.EnemyClass[statsCharacterId];
	    this.isLeader = isLeader;
    }
    	
	public override int BaseHp
	{
		get
		{
			// HP grows by GrowthHP for each level above 1. For example, Min 100, Growth 10 and
			// level 5 give 140.
			return statsCharacter.MinHP + statsCharacter.GrowthHP * (enemyLevel - 1);	
		}
	}
	
	public override int BaseAttack
	{
		get
		{
			// Attack grows by GrowthAttack for each level above 1. Min 100, Growth 10 and level 5
			// give 140. Defense, wisdom and XP below follow the same form.
			return statsCharacter.MinAttack + statsCharacter.GrowthAttack * (enemyLevel - 1);
		}
	}
	
	public override int BaseDefense
	{
		get
		{
			return statsCharacter.MinDefense + statsCharacter.GrowthDefense * (enemyLevel - 1);
		}
	}
	
	public override int BaseWisdom
	{
		get
		{
			return statsCharacter.MinWisdom + statsCharacter.GrowthWisdom * (enemyLevel - 1);
		}
	}

	public override long Xp
	{
		get
		{
			return statsCharacter.MinExp + statsCharacter.GrowthExp * (enemyLevel - 1);
		}
	}

	// EnemyStats has a unique behavior because data for CUSTOM_ENEMY levels only get dumped in whole row increments.
	// I.E. the record says 2 levels available, but the actual data might exist for 10 or 12 levels.
	// In this case, we assume the data exists for the proper divisor of level max so clients are not showing 
	// incorrect level max and always sending data based on what the record says.
	public override int LevelMax
	{
		get
		{
			// Integer division rounds the range down to a multiple of MaxAsc. Min 10, Max 45 and
			// MaxAsc 4 give 10 + 8*4 = 42. A MaxAsc of 0 throws.
			return character.MinMaxLevel + (character.MaxMaxLevel - character.MinMaxLevel)/character.MaxAsc * character.MaxAsc;			
		}
	}
	
	public override int Level
	{
		get
	    {
		    return enemyLevel;
	    }		
	}
	
	public bool IsLeader
	{
		get
		{
			return isLeader;
		}
	}

	public override int Affinity
	{
		get
		{
			return character == null ? 0 : character.Affinity;
		}
	}

	public override EquipmentStats GetEquipmentAtIndex(int index)
	{
		return null;
	}

	public override int Ascension
	{
		get { return 0; }
	}
	
	public override int Cooldown
	{
		get{ return character.SkillSpeed; }
	}

	public override long XpGainCurrentLevel
	{
		get { return 0; }
	}
}
