/*
 * Carries the material being sold and the callback that receives its ID and chosen quantity, and
 * selects the sell-material popup scene.
 */
using UnityEngine;
using System;
using BridaFen.MVP;
using BridaFen.Common;

public class SellMaterialPopupModel : PopupModel {
	public SellMaterialPopupModel(MaterialStats materialStats, Action<int, int> sellAction) {
		this.scene = SceneName.SellMaterialPopupScene;
		this.materialStats = materialStats;
		this.sellAction = sellAction;
	}

	public MaterialStats materialStats { get; private set; }
	public Action<int, int> sellAction { get; private set; }
}
