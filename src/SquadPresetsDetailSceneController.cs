using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

/// <summary>
/// The squads saved in one favourite slot (SquadPresetsDetailScene), shown read-only: a squad view
/// per deck of the preset; back returns to the favourites.
/// </summary>
public class SquadPresetsDetailSceneController : SceneController<SquadPresetsDetailSceneModel>
{
	[SerializeField] private Text _slotLabel = null;
	[SerializeField] private SquadInitializer _squadPrefab = null;
	[SerializeField] private Transform _squadContainer = null;

	protected override void SceneController_OnModelChanged()
	{
		var preset = SquadPresetsSceneModel.Cells[model.SquadIndex];
		_slotLabel.text = (model.SquadIndex + 1).ToString();
		for (int i = 0; i < preset.DeckCount; i++)
		{
			SquadInitializer squad = Instantiate(_squadPrefab);
			squad.transform.SetParent(_squadContainer, false);
			squad.Init(preset, i, model.DeckType, model.RaceBoosts, null, null, null, null);
		}
	}
}
