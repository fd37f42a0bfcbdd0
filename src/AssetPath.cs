/*
 * Builds asset bundle paths and cache keys as strings, mostly by putting an id, name or
 * enum-derived file name into a template under Assets/AssetBundles. The constants are the
 * templates and key categories, and the methods pick one and format it. A few methods read master
 * data first. Raid boss paths map a boss id to a path id through its asset definition. Gacha
 * detail paths take prefab file names from the gacha and offer detail rows, and each path also
 * serves as that prefab's key. The affinity and stat icon helpers return bare sprite names rather
 * than paths, and return null for values they don't map.
 */
using System.Collections.Generic;
using BridaFen.Common;

public static class AssetPath
{
	/// <summary>
	/// Category names for asset keys. GetAssetKey joins one with an id, so characterFaceKey and 42
	/// give "characterFace_42".
	/// </summary>
	public const string skillAnimationKey = "skillAnimation";
	public const string skillEffectAnimationKey = "effectAnimation";
	public const string spineCharacterKey = "spineCharacter";
	public const string stageBGKey = "stageBG";
	public const string battleBGKey = "battleBG";
	public const string characterBGKey = "characterBG";
	public const string characterFaceKey = "characterFace";
	public const string characterPortraitKey = "characterPortrait";
	/// <summary>
	/// The templates below take their arguments by position through string.Format, so each caller
	/// must match the placeholder count and order. battleSoldierPath, for example, takes race,
	/// affinity and battle position in that order.
	/// </summary>
	public const string skillAnimationPath = "Assets/AssetBundles/Battle/Effect/Attack/{0}_ab.prefab";
	public const string spineCharacterPath = "Assets/AssetBundles/Characters/{0}/full_ab.prefab";

	public const string battleSoldierPath = "Assets/AssetBundles/Battle/Soldier/{0}/{1}/{2}_ab.prefab";
	public const string soulOverlayPath = "Assets/AssetBundles/Soul/overlay_{0}_ab.png";
	public const string newsPrefabPath = "Assets/AssetBundles/News/UGui/{0}/news_ab.prefab";
	public const string gachaListCellPrefabPath = "Assets/AssetBundles/Gacha/List/{0}/listCell_ab.prefab";
	public const string gachaDetailPrefabPath = "Assets/AssetBundles/Gacha/Detail/{0}_ab.prefab";
	public const string gachaLayoutPrefabPath = "Assets/AssetBundles/Gacha/Layout/{0}/layout_ab.prefab";
	public const string pvpRankIconBadgePath = "Assets/AssetBundles/PvP/PvPRankIcon/Badge{0}_ab.prefab";
	public const string pvpRankIconBadgeAltPath = "Assets/AssetBundles/PvP/PvPRankIcon/Badge_Alt_{0}_ab.prefab";
	public const string pvpListBannerPath = "Assets/AssetBundles/Research/bg_research_list_tier{0}_ab.png";
	public const string pvpMenuAssetPath = "Assets/AssetBundles/PvP/MenuList/{0}/cell_ab.prefab";
	public const string LegacyPvpRankIconBadgePath = "Assets/AssetBundles/PvP/LegacyPvPRankIcon/Badge{0}_ab.prefab";

	public const string eventHelpPrefabPath = "Assets/AssetBundles/Event/Help/UGui/{0}_ab.prefab";
	public const string regionListPath = "Assets/AssetBundles/Region/List/{0}/{1}_ab.prefab";
	public const string eventRegionListPath = "Assets/AssetBundles/Region/List/EventRegion/{0}/regionCell_ab.prefab";
	public const string stageListPath = "Assets/AssetBundles/Stage/List/{0}_ab.prefab";
	/// <summary>
	/// Unlike the bundle templates, this one has no Assets/AssetBundles prefix and no file
	/// extension.
	/// </summary>
	public const string emoticonPath = "PvP/Emoticon/{0}";
	public const string battleIconLibraryPath = "Assets/AssetBundles/Battle/BuffIcons/buffIconLibrary_ab.prefab";
	public const string itemPopupPrefabPath = "Assets/AssetBundles/ItemPopup/{0}_ab.prefab";

	public const string ugsTierListSpritesPath = "Assets/AssetBundles/Ugs/tierList/tierList_ab.prefab";

	public const string raidBossAttackedByOthersPath = "Assets/AssetBundles/RaidBoss/Cutin/RaidBossAttackedByOthersCutin_ab.prefab";
	public const string raidBossBattleEndPath = "Assets/AssetBundles/RaidBoss/Cutin/RaidBossBattleEndCutin_ab.prefab";
	public const string raidBossBattleCostStatCutinPath = "Assets/AssetBundles/RaidBoss/Cutin/RaidBossBattleCostStatBonusCutin_ab.prefab";
	public const string raidBossEliteBonusCutinPath = "Assets/AssetBundles/RaidBoss/Cutin/RaidBossEliteStatBonusCutin_ab.prefab";
	public const string battleCommanderThumbnailPrefabPath = "Common/BattleCommanderThumbnail";


	/// <summary>
	/// Prefixes a bundle-relative id, so "Gear/7_ab.prefab" becomes
	/// "Assets/AssetBundles/Gear/7_ab.prefab". No suffix or extension is added.
	/// </summary>
	public static string GetAssetPath(string id)
	{
		return string.Format("Assets/AssetBundles/{0}", id);
	}

	public static string GetAssetKey(string category, int id)
	{
		return string.Format("{0}_{1}", category, id);
	}
	
	public static string GetResearchIcon(string prefabPath)
	{
		return string.Format("Assets/AssetBundles/Research/{0}", prefabPath);
	}

	/// <summary>
	/// Items, souls and in-app currency end as an _ab png under Assets/AssetBundles. Characters and
	/// gear return their own prefab paths early. characterAssetType only matters for characters.
	/// </summary>
	public static string GetProductAssetPath(Const.ProductType type, int id, Const.CharacterAssetType characterAssetType = Const.CharacterAssetType.Face)
	{
		string path = string.Empty;
		switch (type)
		{
		case Const.ProductType.Item:
			path = string.Format("Item/{0}", id);
			break;
		case Const.ProductType.Character:
			return GetCharacterAssetPath(characterAssetType, id);
		case Const.ProductType.Soul:
		{
			// A soul's background is chosen by the last decimal digit of its id. Id 1053 gives "3"
			// and so "Assets/AssetBundles/Soul/bg_3_ab.png".
			string strId = id.ToString();
			string soulBgId = strId.Substring(strId.Length - 1);
			path = string.Format("Soul/bg_{0}", soulBgId);
		}
			break;
		case Const.ProductType.Gear:
			return string.Format("Assets/AssetBundles/Gear/{0}_ab.prefab", id);
		case Const.ProductType.InAppCurrency:
			// Every in-app currency product shares one icon, so the id is not used.
			path = "Currency/1";
			break;
		}
		// Product types with no case above reach this line with path still empty.
		return string.Format("Assets/AssetBundles/{0}_ab.png", path);
	}

	/// <summary>
	/// Dispatches on the image category. productType matters only for Product, and
	/// characterAssetType only for Product characters and raid bosses. A category with no case
	/// returns an empty string.
	/// </summary>
	public static string GetImageAssetPath(Const.ImageCategory category, Const.ProductType productType, int id, Const.CharacterAssetType characterAssetType = Const.CharacterAssetType.Face)
	{
		string assetPath = string.Empty;
		switch (category)
		{
		case Const.ImageCategory.Product:
			assetPath = GetProductAssetPath(productType, id, characterAssetType);
			break;
		case Const.ImageCategory.Guidance:
			assetPath = string.Format("Assets/AssetBundles/Guidance/{0}_ab.png", id);
			break;
		// Both reward icons are fixed files, so id is ignored here.
		case Const.ImageCategory.XpReward:
			assetPath = string.Format("Assets/AssetBundles/Shared/UIElements/xpIcon_ab.png");
			break;
		case Const.ImageCategory.EpReward:
			assetPath = string.Format("Assets/AssetBundles/Shared/UIElements/epIcon_ab.png");
			break;
		case Const.ImageCategory.RaidBoss:
			assetPath = GetRaidBossAssetPath(characterAssetType, id);
			break;
		}
		return assetPath;
	}
	public static string GetLeaderboardBackgroundAssetPath(string pngPath)
	{
		return string.Format("Assets/AssetBundles/Event/Backgrounds/{0}_ab.png", pngPath);
	}

	public static string GetEventProgressBackgroundAssetPath(string pngPath)
	{
		return string.Format("Assets/AssetBundles/Event/Backgrounds/{0}_ab.png", pngPath);
	}

	public static string GetEventIconAssetPath(string prefabName)
	{
		return string.Format("Assets/AssetBundles/Event/Icon/{0}_ab.png", prefabName);
	}

	/// <summary>
	/// Face and BattleCommander share the face prefab. For example, Portrait with id 12 gives
	/// "Assets/AssetBundles/Characters/12/portrait_ab.prefab".
	/// </summary>
	public static string GetCharacterAssetPath(Const.CharacterAssetType type, int id)
	{
		string assetPath = string.Empty;
		switch (type)
		{
		case Const.CharacterAssetType.Face:
		case Const.CharacterAssetType.BattleCommander:
			assetPath = "face_ab.prefab";
			break;
		case Const.CharacterAssetType.Portrait:
			assetPath = "portrait_ab.prefab";
			break;
		case Const.CharacterAssetType.Full:
			assetPath = "full_ab.prefab";
			break;
		}
		return string.Format("Assets/AssetBundles/Characters/{0}/{1}", id, assetPath);
	}

	/// <summary>
	/// Resolves a raid boss id through its RbAssetDefId to the asset definition's PathId. Returns 0
	/// when either the boss or its definition is absent from master data.
	/// </summary>
	public static int GetRaidBossAssetPathId(int raidBossId)
	{
		var model = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
		var raidBoss = model.RaidBoss.TryGetValue(raidBossId);
		if (raidBoss == null)
		{
			return 0;
		}
		var raidBossAssetDefinition = model.RaidBossAssetDefinition.TryGetValue(raidBoss.RbAssetDefId);
		if (raidBossAssetDefinition == null)
		{
			return 0;
		}
		return raidBossAssetDefinition.PathId;
	}

	/// <summary>
	/// The folder is the asset path id, not the boss id, so bosses that share an asset definition
	/// resolve to the same folder. A boss with no definition lands in folder 0. Only Face and Full
	/// get a file name here.
	/// </summary>
	public static string GetRaidBossAssetPath(Const.CharacterAssetType type, int id)
	{
		var assetPathId = GetRaidBossAssetPathId(id);
		string assetPath = string.Empty;
		switch (type)
		{
		case Const.CharacterAssetType.Face:
			assetPath = "face_ab.prefab";
			break;
		case Const.CharacterAssetType.Full:
			assetPath = "full_ab.prefab";
			break;
		}
		return string.Format("Assets/AssetBundles/RaidBoss/Characters/{0}/{1}", assetPathId, assetPath);
	}

	/// <summary>
	/// Same lookup as GetRaidBossAssetPathId, but returns the definition's ChestPathId, with 0 for
	/// a missing boss or definition.
	/// </summary>
	public static int GetRaidBossAssetChestPathId(int raidBossId)
	{
		var model = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
		var raidBoss = model.RaidBoss.TryGetValue(raidBossId);
		if (raidBoss == null)
		{
			return 0;
		}
		var raidBossAssetDefinition = model.RaidBossAssetDefinition.TryGetValue(raidBoss.RbAssetDefId);
		if (raidBossAssetDefinition == null)
		{
			return 0;
		}
		return raidBossAssetDefinition.ChestPathId;
	}

	public static string GetRaidBossChestAssetPath(int id)
	{
		var assetPathId = GetRaidBossAssetChestPathId(id);
		return string.Format("Assets/AssetBundles/RaidBoss/Chest/{0}/chest_ab.prefab", assetPathId);
	}

	public static string GetBannerAssetPath(string filePath)
	{
		return string.Format("Assets/AssetBundles/Banners/{0}_ab.prefab", filePath);
	}

	public static string GetStageBackgroundAssetPath(string bgId)
	{
		return string.Format("Assets/AssetBundles/Stage/Background/{0}/bg_ab.prefab", bgId);
	}

	public static string GetUIBackgroundAssetPath(string category, int bgId)
	{
		return string.Format("Assets/AssetBundles/Shared/UIBackground/{0}/{1}/bg_ab.prefab", category, bgId);
	}

	public static string GetUIBackgroundAssetPath(string path)
	{
		return string.Format("Assets/AssetBundles/Shared/UIBackground/{0}/bg_ab.prefab", path);
	}

	public static string GetBattleBackgroundAssetPath(string bgId)
	{
		return string.Format("Assets/AssetBundles/Battle/Background/{0}_ab.prefab", bgId);
	}

	public static string GetGuildIconAssetPath(int id)
	{
		return string.Format("Assets/AssetBundles/GuildIcons/{0}_ab.png", id);
	}

	/// <summary>
	/// The player's team uses the "back" sprites and any other team "front". The race number and
	/// the affinity's string form pick the folders. Race 3 with an affinity whose string is Melee
	/// on the enemy side gives "Assets/AssetBundles/Battle/Soldier/3/Melee/front_ab.prefab".
	/// </summary>
	public static string GetSoldierAssetPath(BattleCharacter battleCharacter, Const.Team team)
	{
		int race = battleCharacter.Character.Race;
		string affinity = battleCharacter.affinity.ToString();
		string battlePos = "front";
		if (team == Const.Team.Player)
		{
			battlePos = "back";
		}
		string soldierPath = string.Format(battleSoldierPath, race, affinity, battlePos);
		return soldierPath;
	}

	public static string GetThumbnailPrefabPath(Const.ProductType productType)
	{
		switch (productType)
		{
		case Const.ProductType.Soul:
			return "Common/SoulThumbnail";
		default:
			return "Common/CommonThumbnail";
		}
	}

	/// <summary>
	/// Only the Product category consults the product type. Soul products therefore get the soul
	/// thumbnail, and every other case gets the common one.
	/// </summary>
	public static string GetThumbnailPrefabPath(Const.ImageCategory category, Const.ProductType productType)
	{
		return (category == Const.ImageCategory.Product) ? GetThumbnailPrefabPath(productType) : "Common/CommonThumbnail";
	}

	/// <summary>
	/// The gacha detail screen's prefabs in list order (header, offer cells when shown, footer),
	/// named by the gacha's GachaDetail row and its offers' GachaOfferDetail rows. A prefab's key
	/// is its path.
	/// </summary>
	public static List<string> GetGachaDetailPrefabPaths(Gacha gacha)
	{
		var paths = new List<string>();
		ThriftMasterData.GachaDetail detail;
		// Without a GachaDetail row the list stays empty. This also keeps the header and footer
		// helpers, which index that table directly, from being called for this gacha.
		if (!MasterData.GachaDetail.TryGetValue(gacha.Id, out detail))
		{
			return paths;
		}
		if (!string.IsNullOrEmpty(detail.HeaderPrefabFilePath))
		{
			paths.Add(GetGachaDetailHeaderKey(gacha));
		}
		if (detail.ShowOfferList)
		{
			// Offer cells follow GachaOffers order, one path per offer, so repeated offers give
			// repeated paths.
			foreach (Gacha.GachaOffer offer in gacha.GachaOffers)
			{
				paths.Add(GetGachaDetailListKey(offer));
			}
		}
		if (!string.IsNullOrEmpty(detail.FooterPrefabFilePath))
		{
			paths.Add(GetGachaDetailFooterKey(gacha));
		}
		return paths;
	}

	/// <summary>
	/// Uses the indexer with no existence check, so callers must know the gacha has a GachaDetail
	/// row, as GetGachaDetailPrefabPaths makes sure.
	/// </summary>
	public static string GetGachaDetailHeaderKey(Gacha gacha)
	{
		return string.Format(gachaDetailPrefabPath, MasterData.GachaDetail[gacha.Id].HeaderPrefabFilePath);
	}

	public static string GetGachaDetailFooterKey(Gacha gacha)
	{
		return string.Format(gachaDetailPrefabPath, MasterData.GachaDetail[gacha.Id].FooterPrefabFilePath);
	}

	/// <summary>
	/// Looks up the offer's own GachaOfferDetail row by offer id, again without a check.
	/// </summary>
	public static string GetGachaDetailListKey(Gacha.GachaOffer offer)
	{
		return string.Format(gachaDetailPrefabPath, MasterData.GachaOfferDetail[offer.Id].CellPrefabFilePath);
	}

	/// <summary>
	/// Fetched from the model manager on every access rather than held, so each call sees whatever
	/// master data is current.
	/// </summary>
	static ThriftMasterData.MasterData MasterData
	{
		get { return BridaFen.Supernova.Client.ModelManager.Instance.Get<ThriftMasterData.MasterData>(); }
	}

	public static string GetGachaLayoutPrefabPath(string prefabPath)
	{
		return string.Format(gachaLayoutPrefabPath, prefabPath);
	}

	public static string GetLeagueBannerPath(int tier)
	{
		return string.Format(pvpListBannerPath, tier);
	}

	/// <summary>
	/// The alt flag switches to the Badge_Alt_ template. Tier 2 gives ".../Badge2_ab.prefab" or
	/// ".../Badge_Alt_2_ab.prefab".
	/// </summary>
	public static string GetLeagueIconPath(int tier, bool useAltVersion = false)
	{
		string path = (useAltVersion) ? pvpRankIconBadgeAltPath : pvpRankIconBadgePath;
		return string.Format(path, tier);
	}

	public static string GetLegacyLeagueIconPath(ThriftMasterData.PvpLeague league)
	{
		// The tier comes from league.GetTier() and is placed in the legacy badge folder.
		return string.Format(LegacyPvpRankIconBadgePath, league.GetTier());
	}

	public static string GetEventHelpPrefabPath(string name)
	{
		return string.Format(eventHelpPrefabPath, name);
	}

	/// <summary>
	/// Returns a sprite name, not a path. Affinities other than the three listed return null, so
	/// callers must handle that.
	/// </summary>
	public static string GetAffinityIconPath(Const.Affinity affinity)
	{
		string path = null;
		switch (affinity)
		{
		case Const.Affinity.Cavalry:
			path = "icon_affinity_mount";
			break;
		case Const.Affinity.Melee:
			path = "icon_affinity_melee";
			break;
		case Const.Affinity.Range:
			path = "icon_affinity_ranged";
			break;
		}
		return path;
	}
	
	public static string GetRaceIconPath(Const.Race race)
	{
		// Lowercases the race's string name and adds the "race_" prefix.
		return "race_" + Const.GetRaceString((int)race).ToLower();
	}
	
	/// <summary>
	/// As with affinities, stats other than Hp, Attack, Defense and Wisdom return null.
	/// </summary>
	public static string GetStatIconPath(Const.Stats stat)
	{
		string path = null;
		switch (stat)
		{
		case Const.Stats.Hp:
			path = "icon_hp";
			break;
		case Const.Stats.Attack:
			path = "icon_attack";
			break;
		case Const.Stats.Defense:
			path = "icon_defense";
			break;
		case Const.Stats.Wisdom:
			path = "icon_wisdom";
			break;
		}
		return path;
	}

	public static string GetSkillAnimationAssetPath(int animationId)
	{
		return string.Format(skillAnimationPath, animationId);
	}

	public static string GetSkillEffectAnimationAssetPath(int effectId)
	{
		return string.Format(skillAnimationPath, effectId);
	}

	public static List<string> GetAvailableEmoticonPaths()
	{
		var paths = new List<string>();
		// Emoticon ids are fixed at 1 through 6, giving the six paths "PvP/Emoticon/1" to
		// "PvP/Emoticon/6" in that order.
		int[] availableIDs = {1,2,3,4,5,6};
		foreach (int availableI in availableIDs) {
			paths.Add(string.Format(emoticonPath, availableI));
		}
		return paths;
	}
	/// <summary>
	/// Fills the event region cell template with the region id. regionListPath is not used here.
	/// </summary>
	public static string GetRegionListCellPath (int regionId)
	{
		return string.Format (eventRegionListPath, regionId);
	}

	public static string GetPvpMenuAssetPath (string id)
	{
		return string.Format(pvpMenuAssetPath, id);
	}

	public static string GetSoulOverlayPath(Const.SacrificeSoulState soulState, bool sacrificed)
	{
		// An available soul that is marked sacrificed shows the Sacrificed overlay. Every other
		// case uses the state's own numeric value, so overlay file numbers follow the enum values.
		if(soulState == Const.SacrificeSoulState.Available && sacrificed)
		{
			return string.Format(soulOverlayPath, (int)Const.SacrificeSoulState.Sacrificed);		
		}
		else
		{			
			return string.Format(soulOverlayPath, (int)soulState);
		}
	}	

	/// <summary>
	/// The bundle, detail and home variants differ only in file-name prefix, and all place the
	/// asset id in the same Shop/Bundle folder.
	/// </summary>
	public static string GetAssetPathForSELLEVANBundle(int assetId)
	{
		return string.Format("Assets/AssetBundles/Shop/Bundle/bundle_{0}_ab.prefab", assetId);
	}
	
	public static string GetAssetPathForSELLEVANBundleDetails(int assetId)
	{
		return string.Format("Assets/AssetBundles/Shop/Bundle/bundle_detail_{0}_ab.prefab", assetId);
	}	

	public static string GetAssetPathHomeBundle(int assetId)
	{
		return string.Format("Assets/AssetBundles/Shop/Bundle/bundle_home_{0}_ab.prefab", assetId);
	}

	public static string GetAssetPathForShopSigil(int assetId)
	{
		return string.Format("Assets/AssetBundles/Shop/Sigil/bankIcon_{0}_ab.png", assetId);
	}
	
	public static string GetAssetPathForShopGold(int assetId)
	{
		return string.Format("Assets/AssetBundles/Shop/Gold/goldIcon_{0}_ab.png", assetId);
	}

	/// <summary>
	/// Unlike the other paths, this one adds no _ab suffix and uses a .jpg extension.
	/// </summary>
	public static string GetPathForStrengthenCell(string assetId)
	{
		return string.Format("Assets/AssetBundles/Strengthen/{0}.jpg", assetId);
	}
}
