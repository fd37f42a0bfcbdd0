using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;

/// <summary>
/// The PvP match (pre-battle) screen: the player's league, win streak and next reward, the
/// results of the match just played as a popup, the head-to-head part in a head-to-head match,
/// and the fight button, which starts the search on the matching screen.
/// </summary>
public class PvpMatchSceneController : SceneController<PvpMatchSceneModel>
{
	[SerializeField]
	private PvpInfoController pvpInfo;

	[SerializeField]
	private PvpMatchH2hController h2hController;

	[SerializeField]
	private PvpFightButton fightButton;

	/// <summary>
	/// The matching screen listens on PubNub, so the client is made here for a player who has no
	/// chat to have made it. The results popup shows once and is then cleared.
	/// </summary>
	protected override void SceneController_OnModelChanged()
	{
		SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		PubnubManager.InstantiatePubnub(AppConfig.pubnubPublishKey, AppConfig.pubnubSubscribeKey, AppConfig.pubnubSecretKey, gamer.Id.ToString());

		bool isH2h = model.PvpMatchupType == Const.PvpMatchupType.H2H;
		h2hController.gameObject.SetActive(isH2h);
		if (isH2h)
		{
			h2hController.Initialize(model);
			h2hController.Show();
		}
		fightButton.Init(KeyValue.GetIntValue("pvp_battle_energy", 1), OnFight);

		if (model.PvpResultModel != null)
		{
			MVPStack.Instance.Push(new Popup(model.PvpResultModel, model.PvpResultModel.scene));
			model.PvpResultModel = null;
		}
		pvpInfo.Init(model);
	}

	public void OnEditClick()
	{
		var squadSceneModel = new SquadSceneModel();
		squadSceneModel.squadModel = model.squadModel;
		squadSceneModel.ShowBack = true;
		squadSceneModel.CurrentEvent = model.CurrentEvent;
		MVPStack.Instance.Push(new Scene(SceneName.SquadScene, squadSceneModel));
	}

	/// <summary>
	/// Once the energy is there (or refilled), the matching screen takes over with the opponent's
	/// tag of a head-to-head search.
	/// </summary>
	private void OnFight(int energy)
	{
		string matchupData = model.PvpMatchupType == Const.PvpMatchupType.H2H ? h2hController.GetOpponent() : null;
		int tournamentId = model.TournamentParams != null ? model.TournamentParams.DataModelTournamentId : 0;
		var start = new StartEnergyBattle(
			() => MVPStack.Instance.Push(new Scene(SceneName.PvpMatchingScene, new PvpMatchingSceneModel(energy, model, matchupData, tournamentId)), StackBehaviour.None),
			"/purchase/pvpEnergy",
			() => energy,
			() => SuperNovaModelManager.Instance.Get<Gamer>().BattleEnergy,
			() => SuperNovaModelManager.Instance.Get<MasterData>().Purchase[(int)Const.PurchaseType.FillBattleEnergy].AscCost,
			() => { });
		start.Begin(this);
	}
}
