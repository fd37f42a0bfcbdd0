/// <summary>
/// Lists every scene and popup the game can refer to as one nested enum, Scene, with no other
/// members. Values are implicit, so each name's number is its position counting from zero;
/// inserting or reordering entries changes the numbers of all later names, which matters wherever a
/// Scene is stored or compared as an integer.
/// </summary>
public static class SceneRegistry
{
	public enum Scene
	{
		/// <summary>
		/// First entry, so it equals zero and is the value of an unset Scene.
		/// </summary>
		Default,
		_NULL,
		SplashScene,
		StandardPopupScene,
    LoadingPopupScene,
		EventCutinPopupScene,
		StageAbilityPopupScene,
		BattleContinuePopupScene,
		DialogCutinPopupScene,
		LoginScene,
		HomeScene,
		WorldListScene,
		RegionListScene,
		StageListScene,
		GameConsole,
		MapScene,
		DebugScene,
		BattleScene,
		StageScene,
		SquadScene,
		PersuadeScene,
		StageResultsScene,
		UpgradeFacebookScene,
		PvpMatchScene,
		StageExitPopupScene,
		PlayerSquadListScene,
		CommanderScene,
		SelectionScene,
		CommanderDetailsScene,
		ChangeNamePopupScene,
		AbsolveDetailsScene,
		GachaScene,
		GachaResultsScene, //Gacha結果を表示するシーン
		TrainingDetailsScene,
		StageDetailsScene,
		GiftScene,//プレゼント
		NewsScene,//タイトルに表示するお知らせ
		NewsListScene,//お知らせ一覧シーン
		EnemySquadListPopupScene,//敵部隊をポップアップを表示する
		CurrencyPopupScene,//コインとケミカルを表示するポップアップシーン
		GachaCutinPopupScene,//Gachaカットイン
		ResearchScene,
		ResearchTreeScene,
		LoginBonusPopupScene,
		SettingsScene,
		PvpMatchingPopupScene,
		CommanderPopupScene,
		PvpResultsPopupScene,
		ResearchAssignPopupScene,
		ChapterClearPopupScene,
		EquipmentPopupScene,
		AnnouncementPopupScene,
		EquipmentSelectionScene,
		StrengthenSquadPopupScene,
		MoveSelectionPopupScene,
		GachaListScene,
		GuidancePopupScene,
	    CreditsScene,
      DebugPopupScene,
      GachaDetailScene,
      LeaderboardListScene,
      EventRewardsListScene,
      EventProgressScene,
      HowToPlayScene
	}
}
