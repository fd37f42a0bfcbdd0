/*
 * Carries what the auto-select and auto-unequip popups both need: the squad model and controller
 * to act on, and three optional callbacks, one per button. The constructor also sets the scene to
 * open.
 */
using System;
using BridaFen.MVP;

public class AutoSelectPopupModel : PopupModel
{
	public Action CommanderAction;
	public Action GearAction;
	public Action AllAction;
	
	public SquadModel SquadModel;
	public SquadController SquadController;
	
	public AutoSelectPopupModel(SquadModel squadModel, SquadController squadController, Action CommanderAction, Action GearAction, Action AllAction)
	{
		scene = SceneName.AutoSelectPopupScene;
		
		this.CommanderAction = CommanderAction;
		this.GearAction = GearAction;
		this.AllAction = AllAction;
		
		SquadModel = squadModel;
		SquadController = squadController;
	}
}
