using System.Linq;
using BridaFen.Common;
using BridaFen.SceneTransitionManager;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class EquipmentTests : RosterTest
{
	/// <summary>
	/// The gear of the uuid put on commander 101 from its details screen: the roster's cell, the
	/// empty slot 0, the gear's cell tapped, then equip after the comparison. After
	/// LogInAndClaimTheGifts, 101 has two empty slots and the player souls 7 (uuids 1 to 5), the
	/// Blade (gear 2, uuid 6) and ten swords (gear 1, uuids 7 to 16), all unworn.
	/// </summary>
	internal static void EquipFromTheDetails(int uuid)
	{
		var stack = Singleton<MVPStack>.Instance;
		var details = CommanderTests.OpenDetailsFromRoster(101);
		int depth = stack.Depth;
		details.equipmentController.GetComponentsInChildren<EquipmentSlot>(true)[0].OnClick();
		TopView<EquipmentSelectionSceneController>();
		Object.FindObjectsOfType<EquipmentSlotInitializer>().Single(c => c.EquipmentStats != null && c.EquipmentStats.UUID == uuid).OnButtonClick();
		TopView<EquipmentPoupController>().OnRightButton();
		Engine.Run(2000, Settled(() => stack.Depth == depth && !stack.IsLoading), 2);
	}

	/// <summary>
	/// The soul slot of a stat (its field name, as "wisdomSlot") of the details screen on top tapped,
	/// the soul of the uuid picked from the souls it opens, and the sacrifice confirmed.
	/// </summary>
	static void SacrificeFromTheDetails(string slot, int uuid)
	{
		var stack = Singleton<MVPStack>.Instance;
		int depth = stack.Depth;
		TopView<CommanderDetailSceneController>().sacrificeComponent.GetComponentsInChildren<SacrificeSoulSlot>(true).Single(s => s.name == slot).OnClick();
		TopView<EquipmentSelectionSceneController>();
		Object.FindObjectsOfType<EquipmentSlotInitializer>().Single(c => c.EquipmentStats != null && c.EquipmentStats.UUID == uuid).OnButtonClick();
		TopView<SacrificeSoulPopupController>().OnRightButton();
		// Back on the details, the sacrifice's cut-in ends as its handler ends it (its prefab is blank).
		TopView<EventCutinPopupController>().Close();
		Engine.Run(2000, Settled(() => stack.Depth == depth && !stack.IsLoading), 2);
	}

	[Fact]
	public void EquippingASoulPutsItInTheCommandersSlot()
	{
		LogInAndClaimTheGifts();
		// As EquipmentManager's equip: char_id, uuid, type (Const.ProductType: 2 = soul, 3 = gear), slot.
		Assert.NotNull(Post<SupernovaResponseData<SyncResponse>>("/equipment/equip", "{\"char_id\":101, \"uuid\":1, \"type\":2, \"slot\":0}"));
		Assert.Equal(101, Gamer.Souls["1"].EquippedBy);
		Assert.Equal(1, Gamer.Characters["101"].Equipments["0"].UUID);

		// Gear in the same slot takes the soul off.
		Assert.NotNull(Post<SupernovaResponseData<SyncResponse>>("/equipment/equip", "{\"char_id\":101, \"uuid\":6, \"type\":3, \"slot\":0}"));
		Assert.Equal(0, Gamer.Souls["1"].EquippedBy);
		Assert.Equal(101, Gamer.Gear["6"].EquippedBy);
		// The commander's stats (as the details screen holds them) see the gear worn.
		Assert.True(Gamer.Characters["101"].GetStats().HasGearEquipped);

		Assert.NotNull(Post<SupernovaResponseData<SyncResponse>>("/equipment/unequipAll", "{\"char_id\":101}"));
		Assert.Equal(0, Gamer.Gear["6"].EquippedBy);
		Assert.Empty(Gamer.Characters["101"].Equipments);
	}

	[Fact]
	public void SellingPaysTheSellValueButNotForWornEquipment()
	{
		LogInAndClaimTheGifts();
		// As EquipmentManager's sell: soul_uuid or gear_uuid.
		Assert.NotNull(Post<SupernovaResponseData<SyncResponse>>("/soul/sell", "{\"soul_uuid\":1}"));
		Assert.Equal(5040, Gamer.Gold);
		Assert.False(Gamer.Souls.ContainsKey("1"));
		EquipFromTheDetails(6);
		Assert.Null(Post<SupernovaResponseData<SyncResponse>>("/gear/sell", "{\"gear_uuid\":6}"));
		Assert.True(Gamer.Gear.ContainsKey("6"));
		Assert.Equal(5040, (int)state["gold"]);
	}

	[Fact]
	public void SacrificingTheFourthSoulAwakensTheCommander()
	{
		LogInAndClaimTheGifts();
		// Three of the gifted souls sacrificed from the details screen's Hp, Attack and Defense slots.
		CommanderTests.OpenDetailsFromRoster(101);
		SacrificeFromTheDetails("hpSlot", 1);
		SacrificeFromTheDetails("attackSlot", 2);
		SacrificeFromTheDetails("defenseSlot", 3);
		Assert.False(Gamer.Characters["101"].Awakened);
		var response = Post<SupernovaResponseData<SacrificeSoulResponse>>("/soul/sacrifice", "{\"stat\":\"Wisdom\", \"char_id\":101, \"soul_uuid\":4}");
		Assert.True(response.Result.NewlyAwakened);
		Assert.True(Gamer.Characters["101"].Awakened);
		Assert.False(Gamer.Souls.ContainsKey("4"));
	}
	[Fact]
	public void TheEquipmentRosterSellsTheTappedGear()
	{
		// The new player's blade (uuid 1) from the inbox.
		LogInToHome();
		ClaimGift(5);
		SceneRouter.ToEquipmentRosterScene();
		TopView<EquipmentRosterSceneController>();
		var cell = Object.FindObjectsOfType<EquipmentSlotInitializer>().Single(c => c.EquipmentStats != null && c.EquipmentStats.UUID == 1);
		cell.OnButtonClick();
		// Equip (right) or sell (left): sell, then yes on the confirmation.
		TopView<EquipmentPoupController>().OnLeftButton();
		TopView<StandardPopupController>().OnRightButton();
		Engine.Run(2000, Settled(() => !Gamer.Gear.ContainsKey("1")), 2);
		Assert.Equal(5150, Gamer.Gold);
		Assert.Equal(5150, (int)Player["gold"]);
	}
	[Fact]
	public void TheEquipmentRostersSoulTabListsTheSouls()
	{
		// The new player's five souls (uuids 1 to 5) from the inbox.
		LogInToHome();
		ClaimGift(4);
		SceneRouter.ToEquipmentRosterScene();
		var roster = TopView<EquipmentRosterSceneController>();
		roster.tabController.OnSoulab();
		Engine.Run(2000, () => Object.FindObjectsOfType<EquipmentSlotInitializer>().Any(c => c.EquipmentStats is SoulStats), 2);
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Object.FindObjectsOfType<EquipmentSlotInitializer>().Where(c => c.EquipmentStats is SoulStats).Select(c => c.EquipmentStats.UUID).OrderBy(uuid => uuid));
	}
	[Fact]
	public void AnEmptySlotOfTheDetailsScreenEquipsTheGearTappedAfterTheComparison()
	{
		LogInAndClaimTheGifts();
		// The details screen's empty slot 0 opens the gear to choose from: the Blade.
		EquipFromTheDetails(6);
		Assert.Equal(101, Gamer.Gear["6"].EquippedBy);
		Assert.Equal(6, Gamer.Characters["101"].Equipments["0"].UUID);
		Assert.Equal(101, (int)state["gear"]["6"]["equippedBy"]);
	}

	[Fact]
	public void TheRostersMultiSellSellsTheTickedGearForTheirSum()
	{
		// The new player's ten swords from the inbox.
		LogInToHome();
		ClaimGift(6);
		SceneRouter.ToEquipmentRosterScene();
		var roster = TopView<EquipmentRosterSceneController>();
		Engine.Run(2, null, 0);
		roster.multiSellController.ToggleMultiSelect();
		foreach (var cell in Object.FindObjectsOfType<EquipmentSlotInitializer>().Where(c => c.EquipmentStats != null))
		{
			cell.GetComponent<SelectItem>().GetComponentInChildren<UnityEngine.UI.Toggle>().isOn = true;
		}
		roster.multiSellController.SellSelected();
		// Yes on the confirmation, then OK on the result.
		TopView<StandardPopupController>().OnRightButton();
		TopView<StandardPopupController>().OnRightButton();
		Engine.Run(2, null, 0);
		Assert.Equal(5600, Gamer.Gold);
		Assert.Equal(5600, (int)Player["gold"]);
		Assert.Empty(Gamer.Gear);
		Assert.DoesNotContain(Object.FindObjectsOfType<EquipmentSlotInitializer>(), c => c.EquipmentStats != null);
	}
	[Fact]
	public void TheMaterialsTabSellsAllOfTheTappedMaterialAtItsPrice()
	{
		// The new player's four iron from the inbox.
		LogInToHome();
		ClaimGift(7);
		// As SceneRouter.ToEquipmentRosterScene, on the materials tab (the stand-in's drop-downs
		// are built once: their cells under a closed list get no placeholders on a rebuild).
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.EquipmentRosterScene,
			new EquipmentRosterTableViewModel(null, updateInProductType: Const.EquipmentViewProductType.Material)));
		TopView<EquipmentRosterSceneController>();
		Object.FindObjectsOfType<EquipmentSlotInitializer>().Single(c => c.EquipmentStats is MaterialStats).OnButtonClick();
		var popup = TopView<SellMaterialPopupController>();
		popup.OnSelectAll();
		popup.OnSellButton();
		Engine.Run(2000, Settled(() => Gamer.ItemBalance(301) == 0), 2);
		Assert.Equal(0, Gamer.ItemBalance(301));
		Assert.Equal(5100, Gamer.Gold);
		Assert.Equal(5100, (int)Player["gold"]);
	}
	/// <summary>The player's state on the server.</summary>
	JObject Player
	{
		get { return (JObject)server.Player(SELLEVAN.LCDSDK.CurrentUser.userId.ToString())["gamer"]; }
	}

	/// <summary>
	/// The convert screen as the equipment roster's craft button opens it (on the soul tab for souls).
	/// </summary>
	static EquipmentConvertSceneController OpenConvert(Const.ProductType type)
	{
		SceneRouter.ToEquipmentRosterScene();
		var roster = TopView<EquipmentRosterSceneController>();
		if (type == Const.ProductType.Soul)
		{
			roster.tabController.OnSoulab();
		}
		roster.OnCraftClick();
		var convert = TopView<EquipmentConvertSceneController>();
		Engine.Run(2, null, 0);
		return convert;
	}

	/// <summary>
	/// Five of the screen's list cells from the given uuid on dragged onto its material slots, then
	/// convert tapped.
	/// </summary>
	static void ConvertFive(EquipmentConvertSceneController convert, int fromUuid)
	{
		var slots = Object.FindObjectsOfType<EquipmentConvertMaterialSlot>();
		var cells = Object.FindObjectsOfType<EquipmentConvertSelectionSlot>().Where(c => c.EquipmentStats.UUID >= fromUuid).OrderBy(c => c.EquipmentStats.UUID).Take(5).ToArray();
		Assert.Equal(5, cells.Length);
		for (int i = 0; i < cells.Length; i++)
		{
			// Dragged and dropped as the event system sends it: down and begin on the cell, drop on the slot, end.
			var drag = cells[i].GetComponentInChildren<EquipmentDraggable>();
			var pointer = new UnityEngine.EventSystems.PointerEventData(null) { pointerId = 1, pointerDrag = drag.gameObject };
			drag.OnPointerDown(pointer);
			drag.OnBeginDrag(pointer);
			slots[i].GetComponentInChildren<EquipmentDroppable>().OnDrop(pointer);
			drag.OnEndDrag(pointer);
		}
		convert.OnConvertClick();
	}

	/// <summary>The converted piece shown, taken with OK; the screen's list cells are returned.</summary>
	static EquipmentConvertSelectionSlot[] TakeTheResult(EquipmentConvertSceneController convert)
	{
		var ok = Object.FindObjectsOfType<BBButton>(true).Single(b => b.name == "_okButton");
		Engine.Run(3000, () => ok.gameObject.activeSelf, 2);
		convert.OnOkClick();
		Engine.Run(2, null, 0);
		return Object.FindObjectsOfType<EquipmentConvertSelectionSlot>();
	}

	[Fact]
	public void ConvertingFiveGearOfARarityGivesOneOfTheNextForTheCraftingCostUntilTheGoldRunsShort()
	{
		// The new player's ten swords (uuids 1 to 10) from the inbox.
		LogInToHome();
		ClaimGift(6);
		var convert = OpenConvert(Const.ProductType.Gear);
		ConvertFive(convert, 1);
		var cells = TakeTheResult(convert);
		Assert.Equal(2000, Gamer.Gold);
		Assert.Equal(2000, (int)Player["gold"]);
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 2 }, Gamer.Gear.Values.Select(g => g.Id).OrderBy(id => id).ToArray());
		// The list offers what is left to convert: the Blade made is above the convertible rarity.
		Assert.Equal(new[] { 6, 7, 8, 9, 10 }, cells.Select(c => c.EquipmentStats.UUID).OrderBy(uuid => uuid).ToArray());

		// 2000 gold is short of the next convert's 3000: the gold shop opens and nothing is converted.
		ConvertFive(convert, 6);
		Engine.Run(2000, () => MVPStack.Instance.Peek().Model is CurrencyPopupModel, 2);
		Assert.IsType<CurrencyPopupModel>(MVPStack.Instance.Peek().Model);
		Assert.Equal(6, Gamer.Gear.Count);
		Assert.Equal(2000, (int)Player["gold"]);
	}

	[Fact]
	public void ConvertingFiveSoulsOfARarityGivesOneOfTheNextForTheSoulCraftingCost()
	{
		// The new player's five souls (uuids 1 to 5) from the inbox.
		LogInToHome();
		ClaimGift(4);
		var convert = OpenConvert(Const.ProductType.Soul);
		ConvertFive(convert, 1);
		TakeTheResult(convert);
		Assert.Equal(4600, Gamer.Gold);
		Assert.Equal(4600, (int)Player["gold"]);
		Assert.Equal(8, Assert.Single(Gamer.Souls.Values).Id);
	}

	[Fact]
	public void TheSquadsUnequipButtonTakesOffEveryCommandersGear()
	{
		LogInAndClaimTheGifts();
		EquipFromTheDetails(6);
		SceneRouter.ToCommanderScene();
		var squads = TopView<SquadSceneController>();
		squads.OnUnequipAllCommanders();
		TopView<AutoUnequipPopUpController>().OnGearSelect();
		// Until the reply's patch is whole: the gear and the commander's slots.
		Engine.Run(2000, Settled(() => Gamer.Gear["6"].EquippedBy == 0 && Gamer.Characters["101"].Equipments.Count == 0), 2);

		Assert.Equal(0, (int)state["gear"]["6"]["equippedBy"]);
		Assert.Empty(Gamer.Characters["101"].Equipments);
	}

	[Fact]
	public void TheSquadsAutoButtonEquipsTheSquadsCommandersWithTheBestPieces()
	{
		LogInAndClaimTheGifts();
		// The tutorial's AutoSelect step finished by play: regions 1 and 2 cleared.
		CampaignServerTests.ClearRegion2();
		SceneRouter.ToCommanderScene();
		var squads = TopView<SquadSceneController>();
		// With the AutoSelect step done the auto button asks: commanders first (101 joins the squad), then gear.
		squads.AutoSetDeck();
		TopView<AutoSelectPopupController>().OnCommanderSelect();
		Engine.Run(2000, Settled(() => Gamer.Decks.IsCharacterInDeck(101)), 2);
		squads.AutoSetDeck();
		TopView<AutoSelectPopupController>().OnGearSelect();
		Engine.Run(2000, Settled(() => Gamer.Characters["101"].Equipments?.Values.Count(e => e.UUID > 0) == 2), 2);

		// 101's two slots take the Blade (Attack 20) and a soul (Hp 10, before the swords' Attack 10).
		Assert.Equal(101, (int)state["gear"]["6"]["equippedBy"]);
		Assert.Equal(2, Gamer.Characters["101"].Equipments.Count);
	}

	[Fact]
	public void PickingASoulForTheCommandersStatSlotSacrificesItAfterConfirming()
	{
		LogInAndClaimTheGifts();
		// The details screen's empty Wisdom slot opens the souls.
		CommanderTests.OpenDetailsFromRoster(101);
		var errors = new System.Collections.Generic.List<string>();
		Application.LogCallback capture = (text, stack, type) => errors.Add(text);
		Application.logMessageReceived += capture;
		SacrificeFromTheDetails("wisdomSlot", 1);
		Assert.False(Gamer.Souls.ContainsKey("1"));
		// The sacrifice's cut-in showed the soul's thumbnail: its base commander's picture with the spiral material.
		var soul = Object.FindObjectsOfType<SoulThumbnail>().Single();
		Engine.Run(2000, () => soul.GetComponentsInChildren<UnityEngine.UI.RawImage>(true).Any(image => image.material?.name == "maskedSpiralMaterial"), 2);
		Application.logMessageReceived -= capture;
		Assert.Contains(soul.GetComponentsInChildren<UnityEngine.UI.RawImage>(true), image => image.material?.name == "maskedSpiralMaterial");
		Assert.DoesNotContain(errors, e => e.Contains("Unable to return texture object"));
		// The client names the stat as the server keys it: "wis".
		Assert.Equal(7, (int)state["characters"]["101"]["statsUnlockSouls"]["wis"]);
	}
	[Fact]
	public void TappingWornGearOnTheRosterOffersToTakeItOff()
	{
		LogInAndClaimTheGifts();
		EquipFromTheDetails(6);
		SceneRouter.ToEquipmentRosterScene();
		TopView<EquipmentRosterSceneController>();
		Object.FindObjectsOfType<EquipmentSlotInitializer>().Single(c => c.EquipmentStats != null && c.EquipmentStats.UUID == 6).OnButtonClick();
		// Worn gear offers only "unequip", not equip or sell.
		TopView<EquipmentPoupController>().OnRightButton();
		Engine.Run(2000, Settled(() => Gamer.Gear["6"].EquippedBy == 0 && Gamer.Characters["101"].Equipments.Count == 0), 2);
		Assert.Equal(0, Gamer.Gear["6"].EquippedBy);
		Assert.Empty(Gamer.Characters["101"].Equipments);
		Assert.Equal(5000, Gamer.Gold);
	}
}
