/*
 * Read-only data for the sacrifice popup: the character, target stat, soul id and state, the two
 * button callbacks, and whether upgrade details are wanted.
 */
using UnityEngine;
using System;
using BridaFen.MVP;
using ThriftMasterData;
using BridaFen.Common;

public class SacrificeSoulPopupModel : PopupModel {
	public SacrificeSoulPopupModel(IGamerCharacterStats character, Const.Stats targetStats, Const.SacrificeSoulState state, int soulId, Action onRightButton, Action onLeftButton, bool showUpgradeDetails = false) {
		this.scene = SceneName.SacrificeSoulPopupScene;
		this.SoulId = soulId;
		this.Character = character;
		this.TargetStats = targetStats;
		this.OnRightButtonClicked = onRightButton;
		this.SoulState = state;
		this.OnLeftButtonClicked = onLeftButton;
		this.ShowUpgradeDetails = showUpgradeDetails;
	}

	public int SoulId { get; private set; }
	public IGamerCharacterStats Character { get; private set; }
	public Const.Stats TargetStats { get; private set; }
	public Const.SacrificeSoulState SoulState { get; private set; }
	public Action OnRightButtonClicked { get; private set; }
	public Action OnLeftButtonClicked { get; private set; }
	public bool ShowUpgradeDetails { get; private set; }

	/// <summary>
	/// True when the state is Unavailable. True when the soul is Sacrificed and its master-data
	/// rarity is below SoulSacrificePower.MaxRarity. True when the state is Available, a soul is
	/// slotted and showUpgradeDetails was passed. So a max-rarity sacrificed soul goes to the
	/// completed panel, and Available with SoulId 0 goes to confirmation.
	/// </summary>
	public bool ShowRequirements {
		get { return (SoulState == Const.SacrificeSoulState.Unavailable || (SoulState == Const.SacrificeSoulState.Sacrificed && SuperNovaModelManager.Instance.Get<MasterData>().Souls[SoulId].Rarity < SoulSacrificePower.MaxRarity) || (SoulState == Const.SacrificeSoulState.Available && SoulId > 0 && ShowUpgradeDetails)); }
	}
}
