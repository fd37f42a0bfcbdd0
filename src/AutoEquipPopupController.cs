using BridaFen.MVP;

/// <summary>
/// The stat choice before a commander is equipped automatically (AutoEquipPopupScene): it starts
/// on the model's SelectedStat, a stat's button picks another, and OK closes the popup and equips
/// by the picked stat.
/// </summary>
public class AutoEquipPopupController : PopupController<AutoEquipPopupModel>
{
	protected AutoEquipPopupModel model;

	protected override void OnModelChanged()
	{
		model = sceneModel;
	}

	/// <summary>A stat's button: its Const.Stats value.</summary>
	public void OnStatSelect(int stat)
	{
		model.SelectedStat = (Const.Stats)stat;
	}

	public void OnOk()
	{
		Close();
		if (model.onSelect != null)
		{
			model.onSelect(model.SelectedStat);
		}
	}
}
