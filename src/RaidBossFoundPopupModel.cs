/*
 * Carries the found raid boss and the fight and ignore callbacks that the popup invokes, and binds
 * itself to the popup scene; every value is fixed at construction.
 */
using System;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;

public class RaidBossFoundPopupModel : PopupModel
{
	public RaidBossFoundPopupModel(RaidBossInstance rbInstance, Action fightAction, Action ignoreAction)
	{
		this.scene = SceneName.RaidBossFoundPopupScene;
		RaidBossInstance = rbInstance;
		FightAction = fightAction;
		IgnoreAction = ignoreAction;
	}

	public RaidBossInstance RaidBossInstance { get; private set; }

	public Action FightAction {get; private set;}

	public Action IgnoreAction {get; private set;}

}
