// The scenes' content stands in for scene files, which are not written: scene name → the
// controller component that the scene holds. Only scenes whose controller is in the build.
using System;
using System.Linq;
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Engine.Scenes.Clear();
		Add("AchievementListScene", typeof(AchievementListSceneController));
		Add("AnnouncementPopupScene", typeof(AnnouncementPopupController));
		Add("AutoEquipPopupScene", typeof(AutoEquipPopupController));
		Add("AutoSelectPopupScene", typeof(AutoSelectPopupController));
		Add("AutoUnequipPopUpScene", typeof(AutoUnequipPopUpController));
		Add("BattleScene", typeof(BattleSceneController), typeof(BoostEffectController), typeof(BattleSceneUnitSlots));
		Add("BundleDetailPopupScene", typeof(BundleDetailPopupController));
		Add("ChapterClearPopupScene", typeof(ChapterClearPopupController));
		Add("ChangeUgsMessagePopupScene", typeof(ChangeUgsMessagePopupController));
		Add("ChatPopupScene", typeof(ChatPopupController));
		Add("CollectionScene", typeof(CollectionSceneController));
		Add("CommanderDetailsScene", typeof(CommanderDetailSceneController));
		Add("CommanderDetailedPopupScene", typeof(CommanderPopupController), typeof(ResearchAssignPopupController));
		Add("ContinuePopupScene", typeof(ContinuePopupController));
		Add("CreditsScene", typeof(CreditsSceneController), typeof(BaseLayoutHandler));
		Add("CurrencyPopupScene", typeof(CurrencyPopupController));
		Add("DebugPopupScene", typeof(DebugPopupController));
		Add("DialogCutinPopupScene", typeof(DialogCutinPopupSceneController));
		Add("DownloadScene", typeof(DownloadSceneController));
		Add("EnemySquadListPopupScene", typeof(EnemySquadListPopupController));
		Add("EquipmentConvertScene", typeof(EquipmentConvertSceneController));
		Add("EquipmentPopupScene", typeof(EquipmentPoupController));
		Add("EquipmentRosterScene", typeof(EquipmentRosterSceneController), typeof(InventoryExpansionController), typeof(EquipmentMultiSellController));
		Add("EquipmentSelectionScene", typeof(EquipmentSelectionSceneController));
		Add("EventProgressScene", typeof(EventProgressSceneController));
		Add("EventRewardsListScene", typeof(EventRewardsListSceneController));
		Add("EventCutinPopupScene", typeof(EventCutinPopupController));
		Add("GachaListScene", typeof(GachaListSceneController));
		Add("GachaResultsScene", typeof(GachaResultSceneController));
		Add("GachaScene", typeof(GachaSceneController));
		Add("GiftScene", typeof(GiftSceneController));
		Add("GoldShopPopupScene", typeof(GoldShopController));
		Add("GooglePlaySettingsScene", typeof(GooglePlaySettingsSceneController));
		Add("GuidanceListScene", typeof(GuidanceListSceneController));
		Add("GuidancePopupScene", typeof(GuidancePopupController));
		Add("GuildBankPopUpScene", typeof(GuildBankPopupController));
		Add("GuildBankScene", typeof(GuildBankSceneController));
		Add("GuildCreationEditScene", typeof(GuildEditSceneController));
		Add("GuildHomeScene", typeof(GuildHomeSceneController));
		Add("HomeScene");
		Add("ItemPopUpScene", typeof(ItemPopupController));
		Add("LeaderboardListScene", typeof(LeaderboardListSceneController));
		Add("LoginBonusPopupScene", typeof(LoginBonusPopupSceneController));
		Add("LoginScene", typeof(LoginSceneController));
		Add("MaxLevelBoostPopupScene", typeof(MaxLevelBoostPopupController));
		Add("MaxLevelBoostSelectionScene", typeof(RosterSelectionSceneController));
		Add("MoveSelectionPopupScene", typeof(MoveSelectionPopupController));
		Add("NewsListScene", typeof(NewsListSceneController));
		Add("NewsScene", typeof(NewsSceneController));
		Add("news_7", typeof(NewsAssetBundleSceneController));
		Add("PermanenceItemsPopupScene", typeof(PermanenceItemsPopupController));
		Add("PersuadeScene", typeof(PersuadeController));
		Add("PlayerSquadListScene", typeof(PlayerSquadListPopupController));
		Add("PvpListScene", typeof(PvpListSceneController));
		Add("PvpMatchScene", typeof(PvpMatchSceneController));
		Add("PvpMatchingScene", typeof(PvpMatchingSceneController));
		Add("PvpResultsPopupScene", typeof(PvpResultsPopupController));
		Add("RaidBossDetailPopupScene", typeof(RaidBossDetailPopupController));
		Add("RaidBossFoundPopupScene", typeof(RaidBossFoundPopupController));
		Add("RaidBossListScene", typeof(RaidBossRefreshController), typeof(RaidBossListSceneController));
		Add("RaidBossPreBattleScene", typeof(RaidBossRefreshController), typeof(RaidBossStatsController), typeof(RaidBossPreBattleSceneController));
		Add("RaidBossResultScene", typeof(RaidBossRefreshController), typeof(RaidBossStatsController), typeof(RaidBossResultSceneController));
		Add("RaidBossRewardsPopupScene", typeof(RaidBossRewardsPopupController));
		Add("RateAppPopupScene", typeof(RateAppPopupController));
		Add("RegionListScene", typeof(RegionListSceneController));
		Add("ResearchScene", typeof(ResearchSceneController));
		Add("ResearchTreeScene", typeof(ResearchTreeSceneController));
		Add("RosterSelectionScene", typeof(RosterSelectionSceneController), typeof(InventoryExpansionController), typeof(RosterMultiSellController));
		Add("SacrificeSoulPopupScene", typeof(SacrificeSoulPopupController));
		Add("SellMaterialPopupScene", typeof(SellMaterialPopupController));
		Add("SettingsScene", typeof(SettingsSceneController));
		Add("SimpleInputPopupScene", typeof(SimpleInputPopupController));
		Add("SplashScene", typeof(SplashSceneController));
		Add("SquadPresetsDetailScene", typeof(SquadPresetsDetailSceneController));
		Add("SquadPresetsScene", typeof(SquadPresetsSceneController));
		Add("SquadRestrictionsPopupScene", typeof(SquadRestrictionsPopupController));
		Add("SquadScene", typeof(SquadSceneController), typeof(SquadSceneSquads));
		Add("StageAbilityPopupScene", typeof(StageAbilityPopupSceneCotroller));
		Add("StageDetailsPopupScene", typeof(StageDetailsPopupController));
		Add("StageDetailsScene", typeof(StageDetailSceneController));
		Add("StageListScene", typeof(StageListSceneController));
		Add("StageResultPopupScene", typeof(StageResultsPopupController), typeof(StageResultPopupStars));
		Add("StageResultsScene", typeof(StageResultsSceneController));
		Add("StageScene", typeof(StageSceneController), typeof(StageEventHandler));
		Add("StandardPopupScene", typeof(BridaFen.SceneTransitionManager.StandardPopupController));
		Add("StrengthenSquadPopupScene", typeof(StrengthenSquadPopupController));
		Add("TournamentBracketScene", typeof(TournamentBracketSceneController));
		Add("TournamentEventProgressScene", typeof(TournamentEventSceneController));
		Add("TournamentRewardListScene", typeof(TournamentRewardListController));
		Add("TutorialGachaResultsScene", typeof(TutorialGachaResultsSceneController));
		Add("TutorialGachaScene", typeof(TutorialGachaSceneController));
		Add("UgsListScene", typeof(UgsListSceneController));
		Add("UgsStageDetailScene", typeof(UgsStageDetailSceneController));
		Add("UrlPopupScene", typeof(UrlPopupController));
		Add("VisitScene", typeof(VisitSceneController));
		Add("WebViewDebugScene", typeof(WebViewDebugSceneController));
		Add("WebViewPopupScene", typeof(WebViewPopupController));
	}

	static void Add(string scene, params Type[] controllers)
	{
		Engine.Scenes[scene] = controllers;
	}
}

/// <summary>The stage result popup's five stars (the most a stage has), as its scene file holds them.</summary>
public class StageResultPopupStars : MonoBehaviour
{
	void Awake()
	{
		var stars = new GameObject[5];
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i] = new GameObject("star" + (i + 1));
			stars[i].transform.SetParent(transform, false);
		}
		typeof(StageResultsPopupController).GetField("stars", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(GetComponent<StageResultsPopupController>(), stars);
	}
}

/// <summary>
/// The battle scene file's three unit slots a side, which its animation controller shares (it
/// finds each turn's actor in its own lists of the same slots).
/// </summary>
public class BattleSceneUnitSlots : MonoBehaviour
{
	void Awake()
	{
		var view = GetComponent<BattleSceneController>();
		view.playerUnits = new[] { 1, 2, 3 }.Select(i => new GameObject("player_unit" + i).AddComponent<BattleUnit>()).ToArray();
		view.opponentUnits = new[] { 1, 2, 3 }.Select(i => new GameObject("opponent_unit" + i).AddComponent<BattleUnit>()).ToArray();
		ShareUnits(view);
	}

	public static void ShareUnits(BattleSceneController view)
	{
		var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		typeof(BattleAnimationController).GetField("playerUnits", flags).SetValue(view.animationController, view.playerUnits.ToArray());
		typeof(BattleAnimationController).GetField("enemyUnits", flags).SetValue(view.animationController, view.opponentUnits.ToArray());
	}
}

/// <summary>The squad scene's three squads of five commander slots, as its scene file holds them.</summary>
public class SquadSceneSquads : MonoBehaviour
{
	void Awake()
	{
		var squads = new SquadInitializer[3];
		for (int i = 0; i < squads.Length; i++)
		{
			squads[i] = new GameObject("squad" + (i + 1)).AddComponent<SquadInitializer>();
			squads[i].transform.SetParent(transform, false);
			squads[i].commanderInitializers = new SquadCommanderInitializer[5];
			for (int j = 0; j < 5; j++)
			{
				squads[i].commanderInitializers[j] = new GameObject("slot" + (j + 1)).AddComponent<SquadCommanderInitializer>();
				squads[i].commanderInitializers[j].transform.SetParent(squads[i].transform, false);
			}
		}
		typeof(SquadController).GetField("squads", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(GetComponent<SquadSceneController>().squadController, squads);
	}
}
