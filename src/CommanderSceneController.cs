/*
 * Builds the commanders menu. MakeDefaultModel describes six buttons, each with an action that
 * pushes a scene; most open the selection scene with a different SelectionModel, and one opens the
 * squad scene. Start reads the scene model, instantiates one grunge button per entry under the
 * grid, then repositions the grid once all of them are added.
 */
using UnityEngine;
using BridaFen.SceneTransitionManager;

public class CommanderSceneController : BBSceneController<CommanderSceneModel> {
	
	public UIGrid buttonContainer;
	public GameObject grungePrefab;

	public Texture trainIcon;
	public Texture soulIcon;
	public Texture equipIcon;
	public Texture squadIcon;
	public Texture evolutionIcon;
	public Texture rosterIcon;
	
	/// <summary>
	/// Icons come from this component's inspector fields, so the model is only meaningful once they
	/// are assigned.
	/// </summary>
	protected override CommanderSceneModel MakeDefaultModel()
	{
		return new CommanderSceneModel
		{
			Title = "Commanders",
			Buttons = new[]
			{
				new CommanderSceneModel.CommanderSceneButton
				{
					Name = "btn_train",
					Text = "Train", 
					Icon = trainIcon,
					OnClick = () => LoadSelectionScreen(new TrainSelectionModel()) 
				},
				new CommanderSceneModel.CommanderSceneButton
				{
					Name = "btn_edit_squad",
					Text = "Edit Squad", 
					Icon = squadIcon,
					OnClick = () =>
					{
						var gamer = BridaFen.Supernova.Client.ModelManager.Instance.Get<Gamer>();
						// Squad editing is refused with a popup while the gamer is in combat; the
						// other buttons have no such check.
						if(gamer.IsInCombat)
						{
							PopupManager.Show(StandardPopupDataModel.Ok("Squads In Combat", "Squads can be edited once they return from battle."));
							return;
						}
						SceneTransitionManager.PushToScene(SceneRegistry.Scene.SquadScene, null, true);
					}
				},
				new CommanderSceneModel.CommanderSceneButton
				{
					Name = "btn_soul",
					Text = "Soul", 
					Icon = soulIcon,
					OnClick = () => SceneTransitionManager.PushToScene(SceneRegistry.Scene.SelectionScene, new SoulSelectionModel(), true)
				},
				new CommanderSceneModel.CommanderSceneButton
				{
					Name = "btn_gear",
					Text = "Gear", 
					Icon = equipIcon,
					OnClick = () => SceneTransitionManager.PushToScene(SceneRegistry.Scene.SelectionScene, new GearSelectionModel(), true)
				},
				new CommanderSceneModel.CommanderSceneButton
				{
					Name = "btn_evolve",
					Text = "Evolve", 
					Icon = evolutionIcon,
					OnClick = () => LoadSelectionScreen(new AbsolveModel())
				},
				new CommanderSceneModel.CommanderSceneButton
				{
					Name = "btn_roster",
					Text = "Roster", 
					Icon = rosterIcon,
					OnClick = () => LoadSelectionScreen(new RosterModel())
				}
			}
		};
	}

	private void Start()
	{
		// The cast yields null if sceneModel is not a CommanderSceneModel, and the loop would then
		// throw.
		var model = sceneModel as CommanderSceneModel;

		foreach (var button in model.Buttons)
		{
			AddButton(button);
		}

		// Repositioning after all buttons are added lays the grid out once.
		buttonContainer.Reposition();
	}

	void AddButton(CommanderSceneModel.CommanderSceneButton button) {
		// Only the text, icon and click action reach the button; BorderStyle is not passed. The
		// object's name is set to the entry's Name.
		GameObject grungeButtonPrefab = Instantiate(grungePrefab) as GameObject;

		grungeButtonPrefab.GetComponent<GrungeButton>().Initialize(button.Text, button.Icon, button.OnClick);
		grungeButtonPrefab.transform.parent = buttonContainer.transform;
		grungeButtonPrefab.transform.localScale = Vector3.one;
		grungeButtonPrefab.name = button.Name;
	}

	void LoadSelectionScreen(SelectionModel model)
	{
		// Pushes the shared selection scene; the model decides which list it shows.
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.SelectionScene, model, true);
	}
}
