using System.Collections.Generic;
using BridaFen.Common;
using ThriftMasterData;

/// <summary>
/// State of one battle for the battle controllers (the scene-model generation of BattleManager):
/// the init response supplies teams and characters, the latest action response the turn's
/// updates. Subclasses: PvESceneModel, PvPSceneModel, RaidBossSceneModel.
/// </summary>
public class BattleBaseModel
{
	/// <summary>
	/// WIN/LOSE/WAIT_PLAYER are the PvP names of PlayerWin/OpponentWin/OnGoing.
	/// </summary>
	public enum BattleProgress
	{
		OnGoing,
		PlayerWin,
		OpponentWin,
		WAIT_PLAYER = OnGoing,
		WIN = PlayerWin,
		LOSE = OpponentWin,
	}

	public enum CaptureState
	{
		None,
		Success,
		Fail
	}

	/// <summary>
	/// A leader's stat boosts for its team, and the race and affinity it favours (0: any).
	/// </summary>
	public class LeaderSkillData
	{
		public Dictionary<Const.Stats, float> stats = new Dictionary<Const.Stats, float>();
		public int race;
		public int affinity;
	}

	public string playerTeamName, opponentTeamName;

	public BattleInitResponse battleInitResponse;

	public BattleActionResponse battleActionResponse;

	public string backgroundId;

	public int round;

	/// <summary>
	/// Which side gets new units for the next battle of a stage; None on the first battle.
	/// </summary>
	public Const.Team teamToReload = Const.Team.None;

	private BattleActionResponse eventsResponse;
	private LinkedList<BattleEvent> battleEvents;

	public virtual bool IsPlayerAttacker {
		get { return true; }
	}

	/// <summary>
	/// Only an init response with a boss enemy spawn marks a boss battle.
	/// </summary>
	public virtual bool IsBossBattle {
		get {
			if (battleInitResponse != null) {
				EnemySpawn enemySpawn = battleInitResponse.GetEnemySpawn();
				if (enemySpawn != null) {
					return enemySpawn.BossFlg;
				}
			}
			return false;
		}
	}

	public virtual void InitNormalBattle(BattleInitResponse response)
	{
		battleInitResponse = response;
		battleActionResponse = null;
		playerTeamName = battleInitResponse.GetTeamName(Const.Team.Player);
		opponentTeamName = battleInitResponse.GetTeamName(Const.Team.Enemy);
	}

	public void SetBattleActionResponse(BattleActionResponse response)
	{
		battleActionResponse = response;
	}

	public bool BattleInitialized()
	{
		return battleInitResponse != null;
	}

	public virtual Dictionary<int, float> GetRaceMatchBoosts()
	{
		return new Dictionary<int, float>();
	}

	public virtual List<int> GetMatchingRaces()
	{
		return new List<int>();
	}

	/// <summary>
	/// The HP boost of the team leader's leader skill.
	/// </summary>
	public LeaderSkillData GetLeaderSkillBoosts(Const.Team team)
	{
		var data = new LeaderSkillData();
		BattleCharacter leader = GetLeaderCharacter(team);
		if (leader != null && leader.Character != null && leader.Character.LeaderSkillId > 0) {
			float hpBoost = LeaderSkill.GetHpBoost(leader.Character.LeaderSkillId);
			if (hpBoost > 0f) {
				data.stats[Const.Stats.Hp] = hpBoost;
			}
		}
		return data;
	}

	/// <summary>
	/// The winner is the team whose name is the end result; any other value is an opponent win.
	/// </summary>
	public virtual BattleProgress GetBattleProgress()
	{
		if (battleActionResponse == null || !battleActionResponse.IsBattleEnd()) {
			return BattleProgress.OnGoing;
		}
		if (battleActionResponse.EndResult() == playerTeamName) {
			return BattleProgress.PlayerWin;
		}
		return BattleProgress.OpponentWin;
	}

	public bool HasMoreBattle()
	{
		return battleActionResponse != null && battleActionResponse.HasMoreBattle();
	}

	public LinkedList<StageEvent> GetInitBattleStageEvents()
	{
		if (battleInitResponse == null || battleInitResponse.events == null) {
			return null;
		}
		return new LinkedList<StageEvent>(battleInitResponse.events);
	}

	public LinkedList<StageEvent> GetBattleActionStageEvents()
	{
		if (battleActionResponse == null || battleActionResponse.events == null) {
			return null;
		}
		return new LinkedList<StageEvent>(battleActionResponse.events);
	}

	/// <summary>
	/// The battle events of the current action response, one queue per response: events the
	/// caller removes stay removed.
	/// </summary>
	public LinkedList<BattleEvent> GetBattleEvents()
	{
		if (battleActionResponse == null || string.IsNullOrEmpty(battleActionResponse.serializedBattleEvents)) {
			return null;
		}
		if (eventsResponse != battleActionResponse) {
			eventsResponse = battleActionResponse;
			battleEvents = new LinkedList<BattleEvent>(battleActionResponse.BuildBattleEvents());
		}
		return battleEvents;
	}

	public BattlePostBattleEffect[] GetPostBattleEffects()
	{
		if (battleActionResponse == null || battleActionResponse.GetPostBattleEffects() == null) {
			return new BattlePostBattleEffect[0];
		}
		return battleActionResponse.GetPostBattleEffects();
	}

	public string GetTeamName(Const.Team team)
	{
		return battleInitResponse != null ? battleInitResponse.GetTeamName(team) : string.Empty;
	}

	public Const.Team GetTeam(string teamName)
	{
		if (teamName == playerTeamName) {
			return Const.Team.Player;
		}
		if (teamName == opponentTeamName) {
			return Const.Team.Enemy;
		}
		return Const.Team.None;
	}

	public BattleCharacter GetLeaderCharacter(Const.Team team)
	{
		return battleInitResponse != null ? battleInitResponse.GetLeaderByTeam(team) : null;
	}

	public BattleCharacter[] GetBattleCharacters(Const.Team team)
	{
		if (battleInitResponse == null) {
			return new BattleCharacter[0];
		}
		return battleInitResponse.GetCharactersByTeam(team) ?? new BattleCharacter[0];
	}

	public BattleCharacter GetBattleCharacterAt(Const.Team team, int index)
	{
		return battleInitResponse != null ? battleInitResponse.GetCharacter(team, index) : null;
	}

	public BattleCharacter GetBattleCharacterByTeamAndIndex(string teamName, int index)
	{
		return GetBattleCharacterAt(GetTeam(teamName), index);
	}

	public BattleCharacter[] GetAllBattleCharacters()
	{
		BattleCharacter[] playerChars = GetBattleCharacters(Const.Team.Player);
		BattleCharacter[] enemyChars = GetBattleCharacters(Const.Team.Enemy);
		BattleCharacter[] allCharacters = new BattleCharacter[playerChars.Length + enemyChars.Length];
		playerChars.CopyTo(allCharacters, 0);
		enemyChars.CopyTo(allCharacters, playerChars.Length);
		return allCharacters;
	}

	public int GetNumberOfAliveCharacters(Const.Team team)
	{
		int aliveCount = 0;
		foreach (var battleCharacter in GetBattleCharacters(team)) {
			if (battleCharacter != null && !battleCharacter.IsDead) {
				aliveCount++;
			}
		}
		return aliveCount;
	}

	/// <summary>
	/// The update of the unit with battle id id in the action response, or null.
	/// </summary>
	public BattleCharacterUpdate GetUnitUpdate(Const.Team team, int id)
	{
		if (battleActionResponse == null) {
			return null;
		}
		string teamName = team == Const.Team.Enemy ? opponentTeamName : playerTeamName;
		BattleCharacterUpdate[] updatedUnits = battleActionResponse.GetUpdatedUnits(teamName);
		if (updatedUnits != null) {
			foreach (var update in updatedUnits) {
				if (update.id == id) {
					return update;
				}
			}
		}
		return null;
	}

	public void UpdateSkillCoolDown()
	{
		foreach (var team in new[] { Const.Team.Player, Const.Team.Enemy }) {
			foreach (var character in GetBattleCharacters(team)) {
				character.UpdateCoolDown(GetUnitUpdate(team, character.id));
			}
		}
	}

	/// <summary>
	/// Units without an update this turn keep their buffs.
	/// </summary>
	public void UpdateBuffs()
	{
		foreach (var team in new[] { Const.Team.Player, Const.Team.Enemy }) {
			foreach (var character in GetBattleCharacters(team)) {
				character.UpdateBattleBuffs(GetUnitUpdate(team, character.id));
			}
		}
	}

	/// <summary>
	/// Takes max HP and the stats of every updated unit (after a stats boost event).
	/// </summary>
	public void UpdateCharacterStats()
	{
		foreach (var team in new[] { Const.Team.Player, Const.Team.Enemy }) {
			foreach (var character in GetBattleCharacters(team)) {
				var update = GetUnitUpdate(team, character.id);
				if (update != null) {
					character.hpMax = update.hpMax;
					character.attack = (int)update.attack;
					character.defense = (int)update.defense;
					character.wisdom = (int)update.wisdom;
				}
			}
		}
	}

	/// <summary>
	/// A unit matches a capture entry only when both its battle id and character id agree.
	/// </summary>
	public CaptureState CheckCapture(BattleCharacter character)
	{
		if (battleActionResponse == null || battleActionResponse.captured == null) {
			return CaptureState.None;
		}
		foreach (BattleCapture bc in battleActionResponse.captured) {
			if (character.id == bc.Id && character.characterId == bc.CharId) {
				return bc.Captured ? CaptureState.Success : CaptureState.Fail;
			}
		}
		return CaptureState.None;
	}
}
