using System;
using System.Collections.Generic;
using BridaFen.MVP;
using ThriftMasterData;

/// <summary>
/// Asks to confirm moving all equipment onto the chosen commander (the commander popup's assign
/// button confirms); shown only for a commander that can be edited now.
/// </summary>
public class EquipmentSwapCommanderPopupModel : CommanderPopupModel
{
	public EquipmentSwapCommanderPopupModel(IGamerCharacterStats stats, string squadLabelText, List<RaceMatchBonus> raceBoosts, Action onConfirm)
		: base(stats as CharacterStats, squadLabelText, raceBoosts)
	{
		OnAssignClick = onConfirm;
	}

	/// <summary>
	/// Not while a stage is being played: the cannot-edit popup is shown instead.
	/// </summary>
	public bool ShowPopup
	{
		get { return CharacterStats != null && !EquipmentManager.ValidateIfInStageAndShowPopUp(); }
	}
}
