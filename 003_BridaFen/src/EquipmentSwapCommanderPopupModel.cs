using System;
using System.Collections.Generic;
using BridaFen.MVP;
using ThriftMasterData;

/// <summary>
/// Asks to confirm moving all equipment onto the chosen commander; shown only for a commander
/// that can be edited now.
/// </summary>
public class EquipmentSwapCommanderPopupModel : PopupModel
{
	public IGamerCharacterStats CharacterStats { get; private set; }
	public string SquadLabelText { get; private set; }
	public List<RaceMatchBonus> RaceBoosts { get; private set; }
	public Action OnConfirm { get; private set; }

	public EquipmentSwapCommanderPopupModel(IGamerCharacterStats stats, string squadLabelText, List<RaceMatchBonus> raceBoosts, Action onConfirm)
	{
		scene = SceneName.CommanderDetailedPopupScene;
		CharacterStats = stats;
		SquadLabelText = squadLabelText;
		RaceBoosts = raceBoosts;
		OnConfirm = onConfirm;
	}

	/// <summary>
	/// Not while a stage is being played: the cannot-edit popup is shown instead.
	/// </summary>
	public bool ShowPopup
	{
		get { return CharacterStats != null && !EquipmentManager.ValidateIfInStageAndShowPopUp(); }
	}
}
