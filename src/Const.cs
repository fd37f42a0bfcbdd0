/*
 * Holds game-wide constants: limits, UI colors, string keys and many enums. Where an enum has
 * explicit numbers, those numbers decide what an int cast to it means. It also holds small helpers
 * that turn race, rarity and EP into display text through BBLocalization. The rarity helpers share
 * AppendPlusText, and FormatEp uses the private MaxEpOnText cap.
 */
using UnityEngine;
using System.Text;

public static partial class Const
{   
	/// <summary>
	/// A property that returns 0.6 on each read instead of a const. Other assemblies that use it
	/// therefore do not copy the number in at compile time.
	/// </summary>
	public static float ClickRestrictTime
	{
		get
		{
			return 0.6f;
		}
	}
	
	public const int MaxEnemyLevel										= 99;
	public const int MaxGuildMembers									= 50;

	/// <summary>
	/// Worked out at compile time: 24 * 60 * 60 = 86400.
	/// </summary>
	public const int DayInSeconds										= 24 * 60 * 60;

	public const int PvpLeaguesPerTier                                  = 5;
	public const int MaxEloValue                                        = 2600;

	/// <summary>
	/// The MaxCharactersPer limits and the DeckSize values are separate numbers that differ for
	/// most modes (normal 5 against 3, UGS 3 against 4). Read each by its own name.
	/// </summary>
	public const int MaxCharactersPerDeck								= 5;
	public const int MaxCharactersPerUgsDeck							= 3;
	public const int MaxCharactersPerPlatoonDeck						= 5;
    public const int BattleDeckSize                                     = 3;
    public const int PvpDeckSize                                        = 1;
	public const int UgsDeckSize										= 4;
    public const int PlatoonDeckSize                                    = 3;
	public const int MaxCharactersOnBattle								= 3;

	public const float LongTapDuration									= 0.3f;

	/// <summary>
	/// These colors are static fields that are not readonly, so an assignment anywhere changes them
	/// for every later reader. Channels written as n / 255.0f put bytes into Unity's 0–1 range; for
	/// example, 236 / 255.0f is about 0.925.
	/// </summary>
	public static Color AffinitySameColor								= Color.white;
	public static Color AffinityStrongColor 							= new Color( 236 / 255.0f, 83  / 255.0f, 50 / 255.0f );
	public static Color AffinityWeakColor								= new Color( 118 / 255.0f, 91  / 255.0f, 1.0f );

	/// <summary>
	/// This has the same channels as AffinityStrongColor. MissColor/DisabledColor and
	/// EvadeColor/HealingColor are also equal pairs, but each is its own field, so changing one
	/// leaves its twin as it was.
	/// </summary>
	public static Color DamageColor     								= new Color( 236 / 255.0f, 83  / 255.0f, 50 / 255.0f );
	public static Color MissColor										= new Color( 0.68f, 0.05f, 0.21f );
	public static Color DisabledColor									= new Color( 0.68f, 0.05f, 0.21f );
	/// <summary>
	/// The fourth argument 255 / 255.0f is alpha 1. Unity's three-argument constructor used on
	/// other lines also gives alpha 1.
	/// </summary>
	public static Color EvadeColor										= new Color( 0 / 255.0f,   255 / 255.0f,  0 / 255.0f, 255 / 255.0f );
	public static Color HealingColor									= new Color( 0 / 255.0f,   255 / 255.0f,  0 / 255.0f, 255 / 255.0f );
    
	public static Color EnemyColor                                      = new Color( 236 / 255.0f, 10   / 255.0f, 58 / 255.0f );
	public static Color PlayerColor                                     = new Color( 0.78f, 0.96f, 0.9f, 1.0f );

	public static Color StatsBuffColor									= new Color( 0.72f, 0.88f, 0.13f, 1.0f );
	public static Color StatsDebuffColor								= new Color( 0.65f, 0.05f, 0.21f, 1.0f );
	public static Color StatsNormalColor								= new Color( 0.96f, 0.94f, 0.87f );
	
	public static Color AwakenIconColor									= new Color( 0.06f, 0.73f, 0.85f, 1.0f );
	public static Color BoostedMaxLevelTextColor						= new Color( 0.0f, 0.77f, 93f, 1.0f );
	
	/// <summary>
	/// A struct used only to group string constants. It holds no instance data.
	/// </summary>
	public struct BattleActions
	{
		public const string SKILL										= "skill";
		public const string ATTACK 										= "atk";
		public const string DISABLE 									= "disable";
	}

	public struct BattleActionSkillType
	{
		public const string ACTIVE										= "active";
		public const string PASSIVE 									= "passive";
		public const string RAIDBOSS_ATTACK								= "raidBossAttack";
	}

	/// <summary>
	/// The numbers skip 6 and 7. Casting those ints gives an unnamed value rather than an error.
	/// </summary>
	public enum ActiveSkillType
	{
		DamageAbs = 1,
		DamagePropCurHp = 2,
		DamagePropMaxHp = 3,
		Buff = 4,
		CalDamage = 5,
		TargetBuff = 8,
	}

	/// <summary>
	/// No explicit values, so each member's number is its position counting from 0. Inserting or
	/// reordering members changes the number of every later one.
	/// </summary>
	public enum AvailableFeatures
	{
		FriendInvite,
		RatingPromnt,
		InGameNotification,
		FeatureGachaDirect,
        PvP_H2H_Enabled,
        TournamentTutorialOverride,
        AutoRetryDownload,
		GiftReverseSort,
        Humhub,
    }

	public enum BannerSize
	{
		HomeSmallBanner = 1,
		HomeBigBanner = 2
	}

	public enum KnownItemID
	{
		Gold = 1,
		PurifyRune = 5,
		PhoenixDown = 9,
		ElixirOfLife = 10,
		DivineResurrection = 11,
		BigVigorPotion = 12,
		SmallVigorPotion = 13,
	}

	public enum EquipmentViewProductType
	{
		Soul,
		Gear,
		Material,
	}
	
	/// <summary>
	/// The numbers have wide gaps (3, 20, 100). Casting an int inside a gap gives an unnamed value.
	/// </summary>
	public enum PurchaseType
	{
		Continue = 1,
		FillBattleEnergy = 2,
		Fill30Energy = 3,
		FillRaidBossEnergy = 20,
		CommanderSlots = 100,
		SoulSlots = 101,
		GearSlots = 102
	}

	public enum DeckType
	{
		/// <summary>
		/// -1 keeps 0 free for Normal, a real deck type.
		/// </summary>
		None = -1,
		Normal = 0,
		Pvp = 1,
		Ugs = 2,
		Platoon = 3,
		RaidBoss = 4,
		// An opponent's decks as a visit after a PvP match shows them: defence (squad) or attack (platoon).
		PVP_DEF = 5,
		PVP_ATK = 6,
	}

	/// <summary>
	/// Product through EpReward take 0–3 by position, then RaidBoss jumps to 5, so 4 is unused.
	/// </summary>
	public enum ImageCategory
	{
		Product, 
		Guidance,
		XpReward,
		EpReward,
		RaidBoss = 5
	}

	public static class HardcodedGuidanceStrings
	{
		public const string ObjectiveSummary = "objective_summary";
		public const string AdditionalContent = "additional_content";

		public static string[] GetAllHardcodedStrings()
		{
			// Returns a new array on each call, so a caller may change it without touching the
			// constants.
			return new string[] { ObjectiveSummary, AdditionalContent };
		}
	}
	
	public static string GetRaceString(int race)
	{
		// Builds the key from the number. For example, race 3 looks up "race_3".
		return BBLocalization.Get("race_" + race);
	}

	/// <summary>
	/// Example: GetRarityString(4, 2) returns the text for "rarity_name_4" followed by "++".
	/// </summary>
	public static string GetRarityString(int rarity, int evolveSteps = 0)
	{
		string rarityString = BBLocalization.Get("rarity_name_" + rarity);

		rarityString += AppendPlusText(evolveSteps);

		return rarityString;
	}

	public static string GetRarityShortString(int rarity, int evolveSteps = 0)
	{
		// Same as GetRarityString but with the "rarity_name_short_" key.
		string rarityString = BBLocalization.Get("rarity_name_short_" + rarity);

		rarityString += AppendPlusText(evolveSteps);

		return rarityString;
	}

	/// <summary>
	/// Adds one "+" per evolve step. Zero or negative steps give an empty string, because the loop
	/// never runs.
	/// </summary>
	private static string AppendPlusText(int evolveSteps = 0)
	{
		var sb = new StringBuilder();

		for (int count = 0; count < evolveSteps; ++count)
		{
			sb.Append("+");
		}

		return sb.ToString();
	}

	/// <summary>
	/// Clamps to 0..MaxEpOnText before formatting, so negative EP shows as 0 and larger values show
	/// the cap. "#,0" uses the current culture's group separator; for example, 1234567 becomes
	/// 1,234,567 in English.
	/// </summary>
	public static string FormatEp(long ep)
	{
		return System.Math.Min(System.Math.Max(ep, 0L), MaxEpOnText).ToString("#,0");
	}

	public enum InfoSourceType
	{
		GuidanceHelp = 1,
		InfoPopup = 2,
		News = 3,
		Website = 4,
	}

	public enum EventSubType
	{
		None = 0,
		Ugs = 1
	}

	public const int PopupDepthPadding = 10;

	/// <summary>
	/// Hp is 0, and Attack, Defense and Wisdom follow as 1, 2 and 3. BuffEffectWrapper maps each
	/// one to its effect key.
	/// </summary>
	public enum Stats
	{
		Hp = 0,
		Attack,
		Defense,
		Wisdom
	}

	public enum GamerGuildState
	{
		Requested = 0,
		HasGuild = 1,
		NoGuild = 2,
	}
	
	/// <summary>
	/// Rarity steps (the star count) at which the gacha reveal's effects change; rarity 3 and up
	/// gets the rare burst, 5 the legendary one.
	/// </summary>
	public enum CharacterRarity
	{
		NMN = 3,
		EPIC = 4,
		LGND = 5
	}

	public enum CharacterAssetType
	{
		Face = 0,
		Portrait = 1,
		Full = 2,
		BattleCommander = 3
	}

	public enum CommanderStatsMultiplierType
	{
		Normal = 0,
		Blessing
	};

	public enum CommanderStatsMultiplierState
	{
		Inactive,
		Visible,
		Active,
		/// <summary>
		/// BATTLE_LEADER and NO_ICON have the same numbers as Active and Inactive. ToString on such
		/// a value may return either name, so don't depend on which one.
		/// </summary>
		BATTLE_LEADER = Active,
		NO_ICON = Inactive,
	};

	public enum SacrificeSoulState
	{
		Available = 1,
		Unavailable = 2,
		Sacrificed = 3
	};

	public enum CharacterLocation
	{
		None = 0,
		ActiveCharacters = 1,
		StorageCharacters = 2
	};

	public enum EventSpUsage
	{
		NO_SP = 0,
		NO_ITEMS = 1,
		WITH_ITEMS = 2,
	};
	
	public enum RaidBossRewardType
	{
		Mvp = 0,
		JuniorMvp = 1,
		Scout = 2,
		Finisher = 3,
		Assist = 4,
		Social = 5,
		Guild = 6
	}
	
	public enum RaidBossShareType
	{
		None = 0,
		Only_Scout = 1,
	}

	public enum PaymentType
	{
		None,
		Premium,
		Currency,
	}

	public enum CharacterCollectionState
	{
		NotCollected = 0,
		Collected = 1
	}
	/// <summary>
	/// ASC_MAX takes 4 by position after Range, and each later filter takes the next number.
	/// </summary>
	public enum CharacterFilterType
	{
		None,
		Melee,
		Cavalry,
		Range,
		
		ASC_MAX,
		Equipped,
		Evolvable,
		Assigned,
		Quickstrike,
		Trainable,
		Spirits,
		Elite,
		Alive,
		Owned,
		Active,
		Stored,
		Missing,
		Featured
	}
	
	/// <summary>
	/// The numbers run by position: None 0, HP 1 and so on up to Unequipped 9. The blank lines do
	/// not reset them.
	/// </summary>
	public enum EquipmentFilterType
	{
		None,
		HP,
		ATK,
		DEF,
		WIS,
		
		Melee,
		Cavalry,
		Range,
	
		Equipped,
		Unequipped,
	}
	
	public class CharacterKeyValueKeys
	{
		public const string LevelBoostCapPerRarity  = "level_boost_cap_per_rarity";
		public const string LevelBoostPerChar       = "level_boost_per_char";
	}

	public static class GuildAcessStrings
	{
		public const string PUBLIC = "Public";
		public const string PRIVATE = "Private";
	}
	
	public static class GachaTab
	{
		public const string PREMIUM = "Premium";
	}

	/// <summary>
	/// A const, so it is fine that it appears after FormatEp, which reads it.
	/// </summary>
	private const long MaxEpOnText = 9999999999;

	public static class NotificationPopupId
	{
		public const int ENERGY = 1;
		public const int RESEARCH = 2;
		public const int PVP_ENERGY = 3;
		public const int GACHA = 4;
		public const int RAIDBOSS_ENERGY = 5;
	}
	public static class ExtraSlotKey
	{
		public const string Chars = "chars";
		public const string Gear = "gear";
		public const string Soul = "soul";
	}

	public static class NotificationType
	{
		public const string TournamentMatch = "TournamentMatch";
	}

	public enum RedirectType
	{
		Scene = 1,
		Url = 2,
		FriendInvite = 3,
	}

	public enum EventPointType
	{
		Solo = 1,
		Guild = 2
	}
	
	public enum GuildRank
	{
		None = 0,
		Owner = 1,
		Leader = 2,
		Captain = 3,
		Member = 4
	}

	public enum ResearchInputType
	{
		Commander = 1,
		Race = 2,
	}

	public enum ResearchUnlockType
	{
		Story = 1,
		PVP = 2,
	}

	public enum GachaOfferClaimLimitType
	{
		DailyFree = 3,
	};

	public enum ProductType
	{
		Item	 = 0,
		Character = 1,
		Soul = 2,
		Gear = 3,
		InAppCurrency = 4
	};

	public enum RewardType
	{
		Product = 0,
		Xp = 1,
		Ep = 2
	};

	public enum GetItemType
	{
		Add = 0,
		Inbox = 1
	};

	public enum GetCharacterType
	{
		Add 					= 0,
		Ascension 				= 1,
		Gold					= 2,
		Soul					= 3,
		Inbox					= 4,
		Soul_Inbox				= 5,
		Ascension_Storage		= 6
	}
	/// <summary>
	/// Compares a whole string with an enum member's name, ignoring case, so "ascension" matches
	/// Ascension. Renaming a GetCharacterType member changes which strings these methods accept.
	/// </summary>
	internal static class GetCharacterTypeMethods {
		public static bool IsStringNewGetCharacterType(string type) {
			return string.Compare(type, Const.GetCharacterType.Add.ToString(), true) == 0;
		}
		/// <summary>
		/// Whole-string comparison, so "Ascension_Storage" does not count here. It has its own
		/// check below.
		/// </summary>
		public static bool IsStringAscensionGetCharacterType(string type) {
			return string.Compare(type, Const.GetCharacterType.Ascension.ToString(), true) == 0;
		}
		public static bool IsStringAscensionStorageGetCharacterType(string type) {
			return string.Compare(type, Const.GetCharacterType.Ascension_Storage.ToString(), true) == 0;
		}
		public static bool IsStringSoulGetCharacterType(string type) {
			// Counts both "Soul" and "Soul_Inbox" as a soul type.
			return string.Compare(type, Const.GetCharacterType.Soul.ToString(), true) == 0
				|| string.Compare(type, Const.GetCharacterType.Soul_Inbox.ToString(), true) == 0;
		}
		public static bool IsStringInboxGetCharacterType(string type) {
			return string.Compare(type, Const.GetCharacterType.Inbox.ToString(), true) == 0;
		}
		public static bool IsStringGoldGetCharacterType(string type) {
			return string.Compare(type, Const.GetCharacterType.Gold.ToString(), true) == 0;
		}
	}

	public enum GetEquipmentType
	{
		Add = 0,
		Inbox = 1
	};

	public enum RankType
	{
		None = 0,
		Lp = 1,
		Elo = 2
	};

	/// <summary>
	/// Null, TEAM1 and TEAM2 are other names for None, Player and Enemy (0, 1 and 2).
	/// </summary>
	public enum Team
	{
		None = 0,
		Player = 1,
		Enemy = 2,
		Null = None,
		TEAM1 = Player,
		TEAM2 = Enemy
	};

	public enum AscTab
	{
		Bundle = 1,
		Sigil = 2
	};

	public enum DefeatType
	{
		None = 0,
		Castle = 1,
		Turns = 2,
		Battle = 3,
		Pvp = 4
	};

	public enum SkillTriggerType
	{
		Normal = 0,
		RoundStart = 1
	};

	public enum TargetType
	{
		Self = 1,
		SelfDouble = 2,
		SelfParty = 3,

		Enemy = 4,
		EnemyDouble = 5,
		EnemyParty = 6,

		RandomSelf = 7,
		RandomEnemy = 8,

		KeepTarget = 9,
		NonFieldAlly = 10,
		NonFieldSelfParty = 11,
		NonFieldEnemySingle = 12,
		NonFieldEnemyParty = 13
	}

	public enum ItemType
	{
		Regular = 0,
		Consumable = 1,
		Material = 2
	};

	public enum StageUnitMovementType
	{
		/// <summary>
		/// None and Free are both 0, so they are the same value and cannot be told apart.
		/// </summary>
		None = 0,
		Free = 0,
		Dash = 1,
		WaitAndAttack = 2
	};

	public enum StageWinCondition
	{
		CONQUER = 1,
		BOSS = 2,
		SWEEPALL = 3
	};

	public enum Race
	{
		Goblin = 1,
		Darklander = 2,
		Lizardman = 3,
		Dwarf = 4,
		Westerner = 5,
		Easterner = 6,
		Undead = 7,
		Highlander = 8,
		Ape = 9,
		Paragon = 10,
		Champion = 11
	};

	public enum Affinity
	{
		/// <summary>
		/// Empty (0) and None (1) are separate values.
		/// </summary>
		Empty = 0,
		None = 1,
		Melee = 2,
		Range = 3,
		Cavalry = 4
	};

	public enum AffinityAdvantage
	{
		Normal = 1,
		Strong = 2,
		Weak = 3,
	};

	public enum PvpBattleType
	{
		SQUAD = 1,
		PLATOON = 2
	};

	/// <summary>
	/// There is no 1, so an int 1 cast here gives an unnamed value.
	/// </summary>
	public enum PvpMatchupType
	{
		NONE = 0,
		H2H = 2,
		Tournament = 3,
	};

	public enum PvpRankType
	{
		NONE = 0,
		LP = 1,
		ELO = 2,
	};

	public enum UgsSearchType
	{
		TierSearch = 1,
		GuildSearch = 2,
		SelfAttack = 3
	}
	
	public const string SilenceEffectKey = "silence_skill";
	public const string RageEffectKey = "rage";
	public const string DisableEffectKey = "disable";

	public const int RaidBossTimerInterval = 1000;
	
	public const int MinNickNameLength = 4;
	public const int MinUgsMessageLength = 1;
	
	public const int MaxMultiConverts = 10;
	public const int RareConvertRarity = 5;
	
	public const string SELLEVANAsc = "ASC";

	public const int DefaultInGameNotificationPriority = 2;
	
	public static class World
	{
		public const int Normal = 1;
	}

	public static class GachaId
	{
		public const int DAILY = 1;
	}
	
	public static class StageAltModeDisabledBattleRewardType
	{
		public const string XP = "xp";
		public const string GOLD = "gold";
	}
	
	public enum MapVisibilityType
	{
		NORMAL = 0,
		BASE_DARKNESS = 1,
		EXPLORATION = 2,
		// Both mean a map without fog: every tile and unit is shown.
		ALL = NORMAL,
		NONE = NORMAL,
	}

	/// <summary>
	/// 1, 2, 4 and 8 are single bits, and ALL is 3, the OR of UNITS and CASTLE. The enum has no
	/// [Flags] attribute, so a combination such as 5 prints as a number.
	/// </summary>
	public enum MapVisibilityHighlightType
	{
		NONE = 0,
		UNITS = 1,
		CASTLE = 2,
		ALL = 3,
		OWNER = 4,
		ALLY = 8,
	}

	public enum StageAltModeType
	{
		None = 0,
		Purify = 1,
		Ugs = 2
	}

	/// <summary>
	/// Other names for the System.Net values 202, 409 and 412.
	/// </summary>
	public static class HttpStatusCode
	{
		public const System.Net.HttpStatusCode ACCEPTED = System.Net.HttpStatusCode.Accepted;
		public const System.Net.HttpStatusCode CONFLICT = System.Net.HttpStatusCode.Conflict;
		public const System.Net.HttpStatusCode PRECONDITION_FAILED = System.Net.HttpStatusCode.PreconditionFailed;
	}
}
