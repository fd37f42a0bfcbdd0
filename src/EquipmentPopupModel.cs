/*
 * Carries what an equipment popup shows: the main item, an optional item to compare, a title, and
 * two labeled actions, right and left. The constructor is private. The four static factories each
 * fill these fields for one use: comparing, equip or sell, unequip, and display only.
 */
using System;
using BridaFen.MVP;

public class EquipmentPopupModel : PopupModel
{
    private EquipmentPopupModel(EquipmentStats mainStats,
                                EquipmentStats compareEquipment,
                                string title,
                                Action rightAction,
                                Action leftAction,
                                string rightText,
                                string leftText,
                                bool showCompareOnMain)
    {
        scene = SceneName.EquipmentPopupScene;
        EquipmentStats = mainStats;
        CompareEquipment = compareEquipment;
        Title = title;
        RightAction = rightAction;
        LeftAction = leftAction;
        RightText = rightText;
        LeftText = leftText;
        ShowCompareOnMain = showCompareOnMain;
    }

    public EquipmentStats EquipmentStats { get; private set; }

    public EquipmentStats CompareEquipment { get; private set; }

    public Action RightAction { get; private set;}

    public Action LeftAction { get; private set;}

    public string LeftText { get; private set;}

    public string RightText { get; private set;}

    public string Title { get; private set; }

    public bool ShowCompareOnMain { get; private set; }

    public static EquipmentPopupModel EquipmentComparisonModel(EquipmentStats oldEquipmentStats,
                                                               EquipmentStats newEquipmentStats,
                                                               Action onOk,
                                                               Action onCancel)
    {
        // With old equipment present this is a change, so it gets the change-equipment title.
        // Otherwise it gets the plain equip title.
        string title = oldEquipmentStats != null ? BBLocalization.Get("popup_title_change_equipment") : BBLocalization.Get("ui_equip");
        return new EquipmentPopupModel(
            oldEquipmentStats,
            newEquipmentStats,
            title,
            onOk,
            onCancel,
            BBLocalization.Get("ui_ok"),
            BBLocalization.Get("ui_cancel"),
            newEquipmentStats == null
            );
    }

    public static EquipmentPopupModel EquipmentSellEquipModel(EquipmentStats equipmentStats, Action onEquip, Action onSell)
    {

        return new EquipmentPopupModel(
            equipmentStats,
            null,
            string.Empty,
            onEquip,
            onSell,
            BBLocalization.Get("ui_equip"),
            BBLocalization.Get("ui_sell"),
            false
        );
    }

    /// <summary>
    /// Unequip offers one action. The left action is null and its label empty.
    /// </summary>
    public static EquipmentPopupModel EquipmentUnequipModel(EquipmentStats equipmentStats, Action onUnequip)
    {
        return new EquipmentPopupModel(
            equipmentStats,
            null,
            string.Empty,
            onUnequip,
            null,
            BBLocalization.Get("ui_unequip"),
            string.Empty,
            false
        );
    }

    /// <summary>
    /// equipmentStats must not be null here, because its Name becomes the title. The left action is
    /// null even though a cancel label is supplied.
    /// </summary>
    public static EquipmentPopupModel EquipmentShowcaseModel(EquipmentStats equipmentStats, Action onOK)
    {
        return new EquipmentPopupModel(
            equipmentStats,
            null,
            equipmentStats.Name,
            onOK,
            null,
            BBLocalization.Get("ui_ok"),
            BBLocalization.Get("ui_cancel"),
            false
            );
    }

}
