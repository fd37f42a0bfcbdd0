/*
 * Names the scenes and popups, with None first. Members take implicit values counted up from None
 * = 0, so each value depends on position: inserting or reordering a member renumbers every member
 * after it and changes any value stored or sent as a number.
 */
namespace BridaFen.MVP
{
	public enum SceneName
	{
		/// <summary>
		/// None is 0, which is also default(SceneName) and the value of any unset field of this
		/// type.
		/// </summary>
		None, 
		/// <summary>
		/// SplashScene is 1 and LoginScene is 2, each one more than the member before it.
		/// </summary>
		SplashScene, 
		
		LoginScene, 
		
		StandardPopupScene,
		
		StageDetailsScene,
	
		NewsScene,
		
		GiftScene,
		
		StageScene,
		
		WebViewDebugScene,
		
		LoginBonusPopupScene,
		
		EventCutinPopupScene,
		
		SimpleInputPopupScene,
		
		StageListScene,
		
		BattleScene,
		
		StageAbilityPopupScene,
		
		StageResultPopupScene,
		
		SquadScene,
		
		StageResultsScene,
		
		GachaResultsScene,
		
		PvpMatchScene,

		DialogCutinPopupScene,
		
		PlayerSquadListScene,
		
		RosterSelectionScene,
		
		CommanderDetailsScene,
		
		EnemySquadListPopupScene,
		
		CurrencyPopupScene,
		
		ResearchScene,
		ResearchTreeScene,
		SettingsScene,	
		
		PvpResultsPopupScene,
		
		NewsListScene,
		
		EquipmentPopupScene,
		
		EquipmentSelectionScene,
		
		StrengthenSquadPopupScene,
		
		MoveSelectionPopupScene,
		
		GuidancePopupScene, 
		
		DownloadScene, 
		
		LeaderboardListScene,
		
		/// <summary>
		/// Three members share this line but still take three consecutive values, in the order
		/// written.
		/// </summary>
		EventRewardsListScene, EventProgressScene, HowToPlayScene,
		
		GachaListScene, 
		
		GachaScene, 
		
		SquadEditScene,
		
		MoreMenuScene,
		
		PvpListScene,
		
		CommanderDetailedPopupScene,
		
		SacrificeSoulPopupScene,
		
		StageDetailsPopupScene,
		
		AchievementListScene,
		
		PvpMatchingScene,
		
		VisitScene,
		
		GuidanceListScene,
		
		ContinuePopupScene,
		
		GuildCreationEditScene,
		
		GuildHomeScene,
		
		ChatPopupScene,
		
		WebViewPopupScene,
		
		AutoEquipPopupScene,
		
		RateAppPopupScene,
		
		TutorialGachaScene,
		
		TutorialGachaResultsScene,
		
		ItemPopUpScene,
		
		GuildBankScene,
		
		GuildBankPopUpScene,
		
		UgsStageDetailScene,
		
		UgsListScene,
		
		HomeScene,
		
		RegionListScene,
		
		SpSquadScene,

		PvpMenuScene,
		
		ChangeUgsMessagePopupScene,
		
		TournamentEventProgressScene,
		
		TournamentRewardListScene,
		
		TournamentBracketScene,
		
		PersuadeScene,
		
		EquipmentConvertScene,
		
		CollectionScene,
		
		MaxLevelBoostSelectionScene,
		
		MaxLevelBoostPopupScene,
		
		EquipmentRosterScene,
		
		AutoSelectPopupScene,
		
		BundleDetailPopupScene,
		
		AutoUnequipPopUpScene,
		
		UrlPopupScene,
		
		//SQUAD PRESETS
		SquadPresetsScene,
		
		SquadPresetsDetailScene,
		//END SQUAD PRESETS
		
		AssetBundleScene,
		
		// RAID BOSS UI
		RaidBossListScene,
		RaidBossPreBattleScene,
		RaidBossFoundPopupScene,
		RaidBossResultScene,
		RaidBossDetailPopupScene,
		RaidBossRewardsPopupScene,
		// END RAID BOSS UI
		
		PermanenceItemsPopupScene,
		GooglePlaySettingsScene,
		SquadRestrictionsPopupScene,
		SellMaterialPopupScene,
		GoldShopPopupScene,
		DebugPopupScene,
		/// <summary>
		/// This is the last member and has the highest value; appending new members after it leaves
		/// all earlier values unchanged.
		/// </summary>
		AnnouncementPopupScene,
	}
}
