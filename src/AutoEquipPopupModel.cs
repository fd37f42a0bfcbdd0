using System;
using BridaFen.MVP;

/// <summary>
/// The stat choice before equipping a commander automatically: the popup starts on SelectedStat
/// and calls onSelect with the stat the player picks.
/// </summary>
public class AutoEquipPopupModel : PopupModel {

    public Const.Stats SelectedStat { get; set; }

    public Action<Const.Stats> onSelect;

    public AutoEquipPopupModel(Const.Stats selectedStat, Action<Const.Stats> onSelect) {
        scene = SceneName.AutoEquipPopupScene;
        SelectedStat = selectedStat;
        this.onSelect = onSelect;
    }
}
