// The scenes' content stands in for scene files, which are not written: scene name → the
// controller component that the scene holds. Only scenes whose controller is in the build.
using System;
using System.Linq;
using System.Reflection;
using BB2.FogOfWar;
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Engine.Scenes.Clear();
		Engine.SceneObjects.Clear();
		AddPrefabs();
		AddValues();
		Add("AchievementListScene", typeof(AchievementListSceneController));
		Add("AnnouncementPopupScene", typeof(AnnouncementPopupController));
		Add("AutoEquipPopupScene", typeof(AutoEquipPopupController));
		Add("AutoSelectPopupScene", typeof(AutoSelectPopupController));
		Add("AutoUnequipPopUpScene", typeof(AutoUnequipPopUpController));
		Add("BattleScene", typeof(BattleSceneController), typeof(BoostEffectController));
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
		// The home scene's header (gold, energy, the gold and more buttons), chat header, daily
		// achievement timer, the in-game notifications and the play buttons' switch; on objects of their
		// own, the more menu on its own button, the campaign button (no region: the region list), the
		// events button (the event region list), the raid list button with the boss list's refresher
		// and the PvP button (the PvP menu), the gacha button (no gacha: the gacha list), the guild and
		// event progress buttons, and the debug button (the debug popup; it shows itself only in a
		// debug build).
		Add("HomeScene", typeof(MainHeaderController), typeof(ChatHeader), typeof(DailyAchievementTimer), typeof(BBNotification), typeof(EventEntryButtonsController));
		Engine.SceneObjects["HomeScene"] = new[]
		{
			new[] { typeof(UIButton), typeof(MoreMenuController) },
			new[] { typeof(GotoStageListSceneButtonController) },
			new[] { typeof(GotoRegionListSceneButtonController) },
			new[] { typeof(RaidBossRefreshController), typeof(RaidBossUIListController) },
			new[] { typeof(RedirectTo) },
			new[] { typeof(GotoGachaSceneButtonController) },
			new[] { typeof(BBButton), typeof(ButtonSceneRouter) },
			new[] { typeof(BBButton), typeof(ButtonSceneRouter) },
			new[] { typeof(UIButton), typeof(DebugToggler) },
		};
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
		Add("PvpMenuScene", typeof(PvpMenuSceneController));
		Add("PvpMatchScene", typeof(PvpMatchSceneController));
		Add("PvpMatchingScene", typeof(PvpMatchingSceneController));
		Add("PvpResultsPopupScene", typeof(PvpResultsPopupController));
		Add("RaidBossDetailPopupScene", typeof(RaidBossDetailPopupController));
		Add("RaidBossFoundPopupScene", typeof(RaidBossFoundPopupController));
		Add("RaidBossListScene", typeof(RaidBossRefreshController), typeof(RaidBossListSceneController));
		Add("RaidBossPreBattleScene", typeof(RaidBossRefreshController), typeof(RaidBossStatsController), typeof(RaidBossPreBattleSceneController));
		Add("RaidBossResultScene", typeof(RaidBossRefreshController), typeof(RaidBossStatsController), typeof(RaidBossResultSceneController));
		Add("RaidBossRewardsPopupScene", typeof(RaidBossRewardsPopupController), typeof(RaidBossRewardsAnimationController));
		Add("RateAppPopupScene", typeof(RateAppPopupController));
		Add("RegionListScene", typeof(RegionListSceneController));
		Add("ResearchScene", typeof(ResearchSceneController));
		Add("ResearchTreeScene", typeof(ResearchTreeSceneController));
		Add("RosterSelectionScene", typeof(RosterSelectionSceneController), typeof(InventoryExpansionController), typeof(RosterMultiSellController));
		Add("SacrificeSoulPopupScene", typeof(SacrificeSoulPopupController));
		Add("SellMaterialPopupScene", typeof(SellMaterialPopupController));
		Add("SettingsScene", typeof(SettingsSceneController));
		Add("SimpleInputPopupScene", typeof(SimpleInputPopupController));
		Add("SpSquadScene", typeof(SpSquadSceneController));
		Add("SplashScene", typeof(SplashSceneController));
		Add("SquadEditScene", typeof(SquadEditSceneController), typeof(InventoryExpansionController), typeof(RosterMultiSellController));
		Add("SquadPresetsDetailScene", typeof(SquadPresetsDetailSceneController));
		Add("SquadPresetsScene", typeof(SquadPresetsSceneController));
		Add("SquadRestrictionsPopupScene", typeof(SquadRestrictionsPopupController));
		Add("SquadScene", typeof(SquadSceneController));
		Add("StageAbilityPopupScene", typeof(StageAbilityPopupSceneCotroller));
		Add("StageDetailsPopupScene", typeof(StageDetailsPopupController));
		Add("StageDetailsScene", typeof(StageDetailSceneController));
		Add("StageListScene", typeof(StageListSceneController));
		Add("StageResultPopupScene", typeof(StageResultsPopupController));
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
		// The screens that the program opens at the bottom of the stack: the header's button back to
		// the home, on its own object.
		foreach (var scene in new[] { "CreditsScene", "GachaListScene", "GuildHomeScene", "PvpMenuScene", "RegionListScene", "SquadScene" })
		{
			Engine.SceneObjects[scene] = new[] { new[] { typeof(BBButton), typeof(ToHomeBackButton) } };
		}
	}

	/// <summary>
	/// What the scene and prefab files set beyond blank references: the slots, prefabs, sizes and
	/// kinds that the scenes' code indexes or reads.
	/// </summary>
	static void AddValues()
	{
		Placeholders.Serialized.Clear();
		Placeholders.Empty.Clear();
		Serialized<BattleSceneController>(battle =>
		{
			battle.playerUnits = Slots<BattleUnit>(battle, "player_unit", 3);
			battle.opponentUnits = Slots<BattleUnit>(battle, "opponent_unit", 3);
			// The player's commander cards take taps; the opponent's (a blank prefab) do not.
			battle.playerSelectorPrefab = Prefab("player_selector", typeof(BattleCommanderSelector));
			Set(battle.playerSelectorPrefab.GetComponent<BattleCommanderSelector>(), "touchEnabled", true);
		});
		// The battle's animation controller has the same unit slots; it finds each turn's actor there.
		Serialized<BattleAnimationController>(animation =>
		{
			var battle = animation.GetComponentInParent<BattleSceneController>();
			if (battle != null)
			{
				Set(animation, "playerUnits", battle.playerUnits);
				Set(animation, "enemyUnits", battle.opponentUnits);
			}
		});
		// The raid boss's unit shows the boss through its raid boss proxy.
		Serialized<RaidBossBattleUnit>(unit => unit.fullCharacter = Part<RaidBossCharacterProxy>(unit, "fullCharacter"));
		// So does the raid result screen's boss loader.
		Serialized<RaidBossLoader>(loader => Set(loader, "characterProxy", Part<RaidBossCharacterProxy>(loader, "characterProxy")));
		// The raid result screen's lose text: its key is a string the scene file leaves unset ("") until the end reason sets it.
		Serialized<RaidBossResultSceneController>(result =>
		{
			var loseText = Part<LocalizedTextController>(result, "loseText");
			loseText.key = "";
			Set(result, "loseText", loseText);
		});
		// The rarity colours asset (an empty list: names keep the default colour).
		Serialized<RarityColorConfig>(config => Set(config, "configsList", new RarityColorConfig.Item[0]));
		// The stage result popup's five stars (the most a stage has).
		Serialized<StageResultsPopupController>(popup => Set(popup, "stars", Enumerable.Range(1, 5).Select(i => Placeholders.Child("star" + i, popup)).ToArray()));
		// The squad scene's three squads of five commander slots.
		Serialized<SquadController>(squads => Set(squads, "squads", Slots<SquadInitializer>(squads, "squad", 3)));
		Serialized<SquadInitializer>(squad => squad.commanderInitializers = Slots<SquadCommanderInitializer>(squad, "slot", 5));
		// The commander details' equipment slots (the shipped commanders have 2; a slot past a
		// commander's count is hidden).
		Serialized<CommanderEquipmentController>(equipment => Set(equipment, "equipments", Slots<EquipmentSlot>(equipment, "equipment", 4)));
		// The story dialog's choice buttons, one a choice text of a cut-in (ChoiceText1 to 3), in their
		// group, hidden until a cut-in shows its choices (ShowChoices). The empty area's click advances
		// a line; the skip button, in the group that skippable cut-ins show, skips to the choice or the end.
		Serialized<DialogCutinPopupSceneController>(dialog =>
		{
			var group = Part<Animator>(dialog, "choiceButtonsAnimator");
			group.gameObject.SetActive(false);
			Set(dialog, "choiceButtonsAnimator", group);
			Set(dialog, "choiceButtons", Slots<DialogCutinChoiceButton>(group, "choice", 3));
			var fastForward = Part<LongPressButton>(dialog, "fastForwardButton");
			fastForward.onClick.AddListener(dialog.OnEmptyTouch);
			Set(dialog, "fastForwardButton", fastForward);
			var skipGroup = Placeholders.Child("skipButtonGroup", dialog);
			Set(dialog, "skipButtonGroup", skipGroup);
			var skip = Part<BBButton>(skipGroup.transform, "skipButton");
			skip.onClick.AddListener(dialog.SkipForward);
			Set(dialog, "skipButton", skip);
		});
		// The store's sigil cell: the pack's text and its price, as ShopSigilDataSource fills them.
		Serialized<CurrencyPopupController>(store =>
		{
			var cell = Prefab("sigil_cell");
			Slots<UnityEngine.UI.Text>(cell.transform, "label", 2);
			Set(store, "sigilCell", cell);
		});
		// The guidance rows' and pages' titles, and the page layout's title and body, each with its
		// template key.
		Serialized<GuidanceListButtonController>(button => button.title = Templated(button, "title"));
		Serialized<GuidancePopupController>(popup =>
		{
			Set(popup, "title", Templated(popup, "title"));
			var layout = Prefab("guidance_layout", typeof(BaseLayoutHandler));
			Templated(layout.transform, "title");
			Templated(layout.transform, "body");
			Set(popup, "layoutPrefab", layout);
		});
		// A tips button's click opens its help.
		Serialized<TipsButton>(tips => tips.GetComponent<BBButton>().onClick.AddListener(tips.OnClick));
		// The collection's tips button (shown for the player collection) holds the roster's help key.
		Serialized<CollectionSceneController>(collection =>
		{
			collection.tipsButton = Part<TipsButton>(collection, "tipsButton");
			Set(collection.tipsButton, "_dataSource", TipsButton.DataSource.DataModel);
			Set(collection.tipsButton, "_key", "commander_roster_help");
		});
		Serialized<RaidBossPreBattleSceneController>(preBattle => Set(preBattle, "playerSlots", Slots<StageDetailPlayerSlot>(preBattle, "player_slot", 3)));
		// The details screens' enemy slots, as many as their player slots.
		Serialized<StageDetailSceneController>(details =>
		{
			details.playerSlots = Slots<StageDetailPlayerSlot>(details, "player_slot", 3);
			details.enemySlots = Slots<StageDetailEnemySlot>(details, "enemy_slot", 3);
		});
		Serialized<UgsStageDetailSceneController>(details =>
		{
			Set(details, "playerSlots", Slots<StageDetailPlayerSlot>(details, "player_slot", 3));
			Set(details, "enemySlots", Slots<UgsStageDetailEnemySlot>(details, "enemy_slot", 3));
		});
		// The enemy list's squad prefab: a commander slot per squad position, as a squad's.
		Serialized<EnemySquadInitializer>(squad => squad.commanderSlots = Slots<EnemySquadCommanderSlot>(squad, "slot", 5));
		// The convert scene's material slots, as many as a craft takes (master data min_craftable_gear,
		// 5 by default); a slot has no button of its own (its draggable takes the taps), as its empty
		// slots (no equipment to ask IsClickable) show.
		Serialized<EquipmentConvertSceneController>(convert => Set(convert, "_materialSlots", Slots<EquipmentConvertMaterialSlot>(convert, "material", 5)));
		Placeholders.Empty[typeof(EquipmentConvertMaterialSlot)] = new[] { "button" };
		Serialized<EquipmentRosterSceneController>(roster => roster.tabController = Part<EquipmentRosterTabController>(roster, "tabController"));
		// The stage map's parts, each with the fog-of-war revealer of its shape.
		Serialized<StageField>(field =>
		{
			field.tilePrefab = Prefab("tile", typeof(StageTile), typeof(FogOfWarRevealer), typeof(QuadRevealerShape));
			field.roadPrefab = Prefab("road", typeof(StageRoad), typeof(FogOfWarRevealer), typeof(LineRendererRevealerShape));
			field.tilePropPrefab = Prefab("tile_prop", typeof(TileProp), typeof(FogOfWarRevealer), typeof(QuadRevealerShape));
			field.tilePropPrefab.GetComponent<TileProp>().sprites = new Sprite[7];
			field.unitIconPrefab = Prefab("unit_icon", typeof(StageUnitIcon), typeof(FogOfWarRevealer), typeof(QuadRevealerShape));
			// A unit reveals nothing until it is revealed itself (StageUnitIcon.RevealCoroutine turns its revealer on).
			((Behaviour)field.unitIconPrefab.GetComponent<FogOfWarRevealer>()).enabled = false;
		});
		// The fog covers the stage map (KeyToPos: about 10 by 13 units at the field's origin) in 1-unit
		// tiles, finer than the map's tiles (about 2 units apart), so each tile has an area of its own.
		Serialized<FogOfWar2D>(fog =>
		{
			fog.HorizontalTiles = 12;
			fog.VerticalTiles = 26;
		});
		Serialized<CreatePlaneScript>(plane =>
		{
			plane.width = 12f;
			plane.length = 26f;
		});
		// The equipment backgrounds (Resources Common/GearsBG): a blank one per rarity, 1 to 6 (the
		// convert screen's rare craft is above 5).
		Serialized<EquipmentBgScriptableObject>(library =>
		{
			library.keys = Enumerable.Range(1, 6).ToList();
			library.values = library.keys.Select(rarity => (GameObject)Placeholders.Asset("rarity_bg" + rarity, typeof(GameObject))).ToList();
		});
		// The home's events button asks for the event region list.
		Serialized<GotoRegionListSceneButtonController>(button => Set(button, "_isGotoEvents", true));
		// The home's play buttons: the raid list button (with its refresher and a campaign button of
		// its own) while the raid event is live, else the campaign button. The home's own controller,
		// which is not in the source, shows them as the home is loaded.
		Serialized<EventEntryButtonsController>(entry =>
		{
			Set(entry, "playButtonNoRaidContainer", entry.GetComponentInChildren<GotoStageListSceneButtonController>().gameObject);
			var raid = entry.GetComponentInChildren<RaidBossUIListController>();
			Part<GotoStageListSceneButtonController>(raid, "campaign");
			Set(entry, "playButtonRaidContainer", raid.gameObject);
			entry.UptateView(EventStatus.GetCurrentRaidEvent() != null);
		});
		// The home's PvP button opens the PvP menu by name.
		Serialized<RedirectTo>(button => button.redirectParams = new RedirectParams(Const.RedirectType.Scene, "PvpMenuScene"));
		// The home's scene buttons (ButtonSceneRouter, whose click it hooks itself), in the row's order:
		// the guild, then the running main event's progress; each named for where it goes.
		Serialized<ButtonSceneRouter>(router =>
		{
			var routes = new[] { ButtonSceneRouter.NavigationType.Guild, ButtonSceneRouter.NavigationType.EventProgress };
			var route = routes[Array.IndexOf(router.transform.parent.GetComponentsInChildren<ButtonSceneRouter>(true), router)];
			Set(router, "navType", route);
			router.name = route.ToString();
		});
		// The header's home button: its click goes home; the squad screen's is its own.
		Serialized<ToHomeBackButton>(button => button.GetComponent<BBButton>().onClick.AddListener(button.OnClick));
		Serialized<SquadSceneController>(squad => squad.toHomeBackButton = squad.GetComponentInChildren<ToHomeBackButton>());
		// The more button's click rolls the menu out or in.
		Serialized<MoreMenuController>(menu => menu.GetComponent<UIButton>().onClick.Add(new EventDelegate(menu, "OnClick")));
		// The debug button's click opens the debug popup.
		Serialized<DebugToggler>(toggler => toggler.GetComponent<UIButton>().onClick.Add(new EventDelegate(toggler, "DebugPopup")));
		Serialized<SettingsSceneController>(settings =>
		{
			settings.SEItem = Switch(settings, "SEItem", SettingItem.Type.SE);
			settings.BGMItem = Switch(settings, "BGMItem", SettingItem.Type.BGM);
			settings.NotificationItem = Switch(settings, "NotificationItem", SettingItem.Type.AllNotifications);
			settings.EnergyNotificationItem = Switch(settings, "EnergyNotificationItem", SettingItem.Type.EnergyNotifications);
			settings.MoraleNotificationItem = Switch(settings, "MoraleNotificationItem", SettingItem.Type.MoraleNotifications);
			settings.VigorNotificationItem = Switch(settings, "VigorNotificationItem", SettingItem.Type.VigorNotifications);
			settings.ResearchNotificationItem = Switch(settings, "ResearchNotificationItem", SettingItem.Type.ResearchNotifications);
			settings.StrengthenNotificationItem = Switch(settings, "StrengthenNotificationItem", SettingItem.Type.StrengthenNotification);
			settings.PactNotificationItem = Switch(settings, "PactNotificationItem", SettingItem.Type.PactNotifications);
		});
		Serialized<GooglePlaySettingsSceneController>(settings => settings.SocialLoginItem = Switch(settings, "SocialLoginItem", SettingItem.Type.Social));
	}

	static void Serialized<T>(Action<T> values) where T : UnityEngine.Object
	{
		Placeholders.Serialized[typeof(T)] = c => values((T)c);
	}

	/// <summary>A part of the owner's scene or prefab: a T on its own object.</summary>
	static T Part<T>(Component owner, string name) where T : Component
	{
		return Placeholders.Child(name, owner).AddComponent<T>();
	}

	static T[] Slots<T>(Component owner, string name, int count) where T : Component
	{
		return Enumerable.Range(1, count).Select(i => Part<T>(owner, name + i)).ToArray();
	}

	static TemplatedText Templated(Component owner, string key)
	{
		var text = Part<TemplatedText>(owner, key);
		text.key = key;
		return text;
	}

	static SettingItem Switch(Component settings, string name, SettingItem.Type type)
	{
		var item = Part<SettingItem>(settings, name);
		item.type = type;
		return item;
	}

	/// <summary>A prefab that holds the given components on one object.</summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		var prefab = (GameObject)Placeholders.Asset(name, typeof(GameObject));
		Hold(prefab, components);
		return prefab;
	}

	static void Hold(GameObject go, Type[] components)
	{
		foreach (var type in components)
		{
			go.AddComponent(type);
		}
	}

	/// <summary>A serialized field that the code keeps private.</summary>
	static void Set(object target, string field, object value)
	{
		var type = target.GetType();
		while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) == null)
		{
			type = type.BaseType;
		}
		type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).SetValue(target, value);
	}

	/// <summary>The cut-in prefabs that EventCutinManager loads from Resources, with their handlers.</summary>
	static void AddPrefabs()
	{
		Placeholders.Prefabs.Clear();
		Loaded("cutin/AbsolveCutin", typeof(AbsolveCutinHandler));
		Loaded("cutin/BattleResultCutin", typeof(BattleResultCutinHandler));
		Loaded("cutin/BattleSkillCutin", typeof(BattleSkillCutinHandler));
		Loaded("cutin/BossBattleCutin", typeof(BossBattleCutinHandler));
		Loaded("cutin/ChapterCutin", typeof(ChapterCutinHandler));
		Loaded("cutin/EvolveCutin", typeof(EvolveCutinHandler));
		Loaded("cutin/GachaCutin", typeof(GetCharacterCutinHandler));
		Loaded("cutin/MasteryCompleteCutin", typeof(ResearchCompleteCutinHandler));
		Loaded("cutin/MaxLvlBoostCutin", typeof(MaxLevelBoostCutinHandler));
		Loaded("cutin/NewCharacterCutin", typeof(GetCharacterCutinHandler));
		Loaded("cutin/PlatoonBattleResultCutin", typeof(PlatoonBattleResultCutinHandler));
		Loaded("cutin/PvpOpponentFoundCutin", typeof(PvpOpponentFoundCutinHandler));
		Loaded("cutin/RaidBossBattleSkillCutin", typeof(SimpleMessageCutinHandler));
		Loaded("cutin/RandomDropCutin", typeof(RandomDropCutinHandler));
		Loaded("cutin/RewardCutin", typeof(RewardCutinHandler));
		Loaded("cutin/SacrificeCompleteCutin", typeof(SacrificeCompleteCutinHandler));
		Loaded("cutin/SacrificeSoulCutin", typeof(SoulSacrificeCutinHandler));
		// A soul's thumbnail: its base commander's picture with the spiral material.
		Loaded("Common/SoulThumbnail", typeof(SoulThumbnail));
		// Each template's gacha layout: its three pacts by display order and the primary offer's two bonus icons.
		Placeholders.Prefabs["layout_ab"] = layout =>
		{
			var handler = layout.AddComponent<GachaLayoutHandler>();
			var pacts = Slots<GachaPact>(handler, "pact", 3);
			var icons = Slots<GachaBonusIcon>(Part<GachaBonusInitializer>(handler, "bonuses"), "bonus", 2);
			for (int i = 0; i < pacts.Length; i++)
			{
				pacts[i].order = i + 1;
			}
			for (int i = 0; i < icons.Length; i++)
			{
				icons[i].order = i + 1;
			}
		};
		// A commander's or raid boss's picture (its face or portrait): the RawImage that shows it, with its material.
		Placeholders.Prefabs["face_ab"] = Placeholders.Prefabs["portrait_ab"] = picture => picture.AddComponent<UnityEngine.UI.RawImage>().material = new Material((Shader)null);
		// The debug panel that DebugManager builds: its buttons' prefab (a BBButton with its title's
		// Text), the layout group and canvas group, and its canvas, hidden until a shake opens it.
		Placeholders.Prefabs["DebugPanel"] = go =>
		{
			var panel = go.AddComponent<DebugPanel>();
			var button = Prefab("debug_button", typeof(BBButton));
			Part<UnityEngine.UI.Text>(button.transform, "title");
			Set(panel, "debugButtonPrefab", button);
			Set(panel, "layoutGroup", Part<UnityEngine.UI.VerticalLayoutGroup>(panel, "layoutGroup"));
			Set(panel, "canvasGroup", Part<CanvasGroup>(panel, "canvasGroup"));
			var canvas = Part<Canvas>(panel, "canvas");
			canvas.enabled = false;
			Set(panel, "canvas", canvas);
		};
		foreach (var stageEvent in EventCutinManager.CutinPaths.Values)
		{
			Loaded("cutin/" + stageEvent, typeof(StageEventCutinHandler));
		}
	}

	static void Loaded(string path, params Type[] components)
	{
		Placeholders.Prefabs[path] = go => Hold(go, components);
	}

	static void Add(string scene, params Type[] controllers)
	{
		Engine.Scenes[scene] = controllers;
	}
}
