/*
 * Static entry points that show cutin popups and yield until each one finishes. Each loads a
 * prefab and wraps it, together with a type-specific parameter, in an EventCutinPopupDataModel. It
 * then runs ShowPopup, which hands the model to PopupManager and polls its isFinished flag every
 * frame. The singleton instance hosts the coroutines and caches asset proxies for LoadAndShow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BridaFen.SceneTransitionManager;

namespace EventCutinScene {
	public class EventCutinManager : Singleton<EventCutinManager> {

		/// <summary>
		/// COUNT and Text come after the regular members; CutinPaths has an entry for Text but none
		/// for COUNT.
		/// </summary>
		public enum EventCutin {
			BattleWin,
			BattleNext,
			BattleLose,
			BattleStart,

			StageStart,
			StageWin,
			StageLose,
			PlayerTurn,
			EnemyTurn,
			Reinforcement,
			Retreat,

			COUNT,

			Text
		};

		public enum EventCutinType {
			Regular,
			BattleSkill,
			Gacha,
			NewCharacter,
			Text,
			PvpOpponentFound,
			Character,
			ResearchComplete,
			Evolve,
			Absolve,
			StageResults
		};

		/// <summary>
		/// Paths are relative to "cutin/" in Resources; for example, StageWin loads
		/// "cutin/stage_event/stage_win". Looking up a member that is absent here throws
		/// KeyNotFoundException.
		/// </summary>
		public static Dictionary<EventCutin, string> CutinPaths = new Dictionary<EventCutin, string> {
			{ EventCutin.BattleWin, "cutin_battle_win" },
			{ EventCutin.BattleNext, "cutin_battle_next" },
			{ EventCutin.BattleLose, "cutin_battle_lose" },
			{ EventCutin.BattleStart, "cutin_battle_start" },
			{ EventCutin.StageStart, "stage_event/stage_start" },
			{ EventCutin.StageWin, "stage_event/stage_win" },
			{ EventCutin.StageLose, "stage_event/stage_lose" },
			{ EventCutin.PlayerTurn, "stage_event/player_turn" },
			{ EventCutin.EnemyTurn, "stage_event/enemy_turn" },
			{ EventCutin.Reinforcement, "stage_event/enemy_reinforcement" },
			{ EventCutin.Retreat, "stage_event/retreat" },
			{ EventCutin.Text, "cutin_text"}
		};

		private SortedDictionary<string, GameObjectProxy> instanceProxies = new SortedDictionary<string, GameObjectProxy>();

		/// <summary>
		/// Creates one GameObjectProxy component per path on the manager and reuses it on later
		/// calls, so each path's asset is requested only once.
		/// </summary>
		private GameObjectProxy GetInstanceProxy(string path){
			GameObjectProxy proxy;
			if(!instanceProxies.TryGetValue(path, out proxy)){
				proxy = gameObject.AddComponent<GameObjectProxy>();
				proxy.ChangeAsset(path);

				instanceProxies[path] = proxy;
			}
			return proxy;
		}

		/// <summary>
		/// Unlike the path-based Show, this loads through a cached proxy and can pass a background
		/// path to the popup.
		/// </summary>
		public static IEnumerator LoadAndShow(string path, Action next = null, string backgroundPath = null){
			var instanceProxy = Instance.GetInstanceProxy(path);
			yield return Instance.StartCoroutine(instanceProxy.WaitForLoad());
			yield return Instance.StartCoroutine(Show(instanceProxy.GetInstance(), next, backgroundPath));
		}

		/// <summary>
		/// Waits one more frame after the model reports finished before returning.
		/// </summary>
		private static IEnumerator ShowPopup(EventCutinPopupDataModel model) {
			PopupManager.Show(model);
			while(!model.isFinished) {
				yield return 0;
			}
			yield return 0;
		}
		/// <summary>
		/// Regular cutins carry 0 as their parameter, and next runs only after the popup has
		/// finished.
		/// </summary>
		public static IEnumerator Show(GameObject prefab, Action next = null, string backgroundPath = null) {
			var model = EventCutinPopupDataModel.CreateModel(EventCutinType.Regular, prefab,  0);
			model.BackgroundPath = backgroundPath;
			yield return Instance.StartCoroutine(ShowPopup(model));
			if(next != null){
				next();
			}
		}

		public static IEnumerator Show(EventCutin eventCutin, Action next = null) {
			var path = CutinPaths[eventCutin];
			yield return Instance.StartCoroutine(Show(path, next));
		}

		/// <summary>
		/// A missing resource, or one that is not a GameObject, gives a null prefab because of the
		/// as cast.
		/// </summary>
		public static IEnumerator Show(string path, Action next = null) {
			var prefab = Resources.Load(string.Format("cutin/{0}", path)) as GameObject;

			yield return Instance.StartCoroutine(Show(prefab, next));

		}

		/// <summary>
		/// Text cutins use the shared "cutin_text" prefab and pass the text itself as the model
		/// parameter.
		/// </summary>
		public static IEnumerator ShowTextCutin(string text) {
			var path = CutinPaths[EventCutin.Text];
			var prefab = Resources.Load(string.Format("cutin/{0}", path)) as GameObject;

			var model = EventCutinPopupDataModel.CreateModel(EventCutinType.Text, prefab, text);
			yield return Instance.StartCoroutine(ShowPopup(model));
		}

		public static IEnumerator ShowResearchCompleteCutin(int characterId, string researchName, string iconPath){
			var prefab = Resources.Load("cutin/cutin_research_complete") as GameObject;
			var model = EventCutinPopupDataModel.CreateModel(EventCutinType.ResearchComplete, prefab, new ResearchCompleteParam(characterId, researchName, iconPath));
			yield return Instance.StartCoroutine(ShowPopup(model));
		}

		public static IEnumerator ShowCutinWithCharacter(int charId, EventCutin cutin) {
			var path = CutinPaths[cutin];
			var prefab = Resources.Load(string.Format("cutin/{0}", path)) as GameObject;

			var model = EventCutinPopupDataModel.CreateModel(EventCutinType.Character, prefab, charId);
			yield return Instance.StartCoroutine(ShowPopup(model));
		}

		// BattleSkillCutin
		public static IEnumerator ShowBattleSkillCutin(int charId, string skillName, Const.Team team) {
			var prefab = Resources.Load("cutin/cutin_battle_skill") as GameObject;
			var model = EventCutinPopupDataModel.CreateModel(EventCutinType.BattleSkill, prefab, new BattleSkillParam(charId, skillName, team));
			yield return Instance.StartCoroutine(ShowPopup(model));
		}

		// PvpOpponentFoundCutin
		public static IEnumerator ShowPvpOpponentFoundCutin(int playerCharId, int opponentCharId, int playerLeague, int opponentLeague, string playerName, string opponentName, bool isLivePlayer) {
			var prefab = Resources.Load("cutin/cutin_pvp_opponent_found") as GameObject;
			var model = EventCutinPopupDataModel.CreateModel(EventCutinType.PvpOpponentFound, prefab, new PvpOpponentFoundParam(playerCharId, opponentCharId, playerLeague, opponentLeague, playerName, opponentName, isLivePlayer));
			yield return Instance.StartCoroutine(ShowPopup(model));
		}

		public static IEnumerator ShowEvolveCuntin(int origCharId, int evolvedCharId) {
			var prefab = Resources.Load("cutin/cutin_evolve") as GameObject;
			var model = EventCutinPopupDataModel.CreateModel(EventCutinType.Evolve, prefab, new EvolveParam(origCharId, evolvedCharId));
			yield return Instance.StartCoroutine(ShowPopup(model));
		}

		public static IEnumerator ShowAbsolveCutin(int soulId) {
			var prefab = Resources.Load("cutin/cutin_absolve") as GameObject;
			var model = EventCutinPopupDataModel.CreateModel(EventCutinType.Absolve, prefab, soulId);
			yield return Instance.StartCoroutine(ShowPopup(model));
		}

		/// <summary>
		/// The callback is stored in the model rather than run here.
		/// </summary>
		public static IEnumerator ShowStageResultsCutin(StageEvent.StageResult results, Action callback) {
			var prefab = Resources.Load("cutin/cutin_stage_results") as GameObject;
			var model = EventCutinPopupDataModel.CreateModel(EventCutinType.StageResults, prefab, results, callback);
			yield return Instance.StartCoroutine(ShowPopup(model));
		}

		// GachaCutin
		static GetCharaParam[] MakeGetCharaParams(ExtraResult[] extraResults) {
			var list = new List<GetCharaParam>();
			foreach(var extraResult in extraResults) {
				if(extraResult.Type == Const.ProductType.Character) {
					var contents = extraResult.GetContents<ExtraResult.CharacterContents>();
					list.Add(new GetCharaParam(contents.CharId, contents.Type, contents.Value));
				}
			}
			return list.ToArray();
		}

		static GetCharaParam[] MakeGetCharaParams(AddCharacterResponse[] addCharacterResults) {
			var list = new List<GetCharaParam>();
			foreach(var result in addCharacterResults) {
				list.Add(new GetCharaParam(result.CharacterId, result.Type, result.Value));
			}
			return list.ToArray();
		}

		/// <summary>
		/// No popup is shown when the results contain no characters.
		/// </summary>
		public static IEnumerator ShowGachaCutin(ExtraResult[] extraResults) {
			var getCharaParams = MakeGetCharaParams(extraResults);
			if(getCharaParams.Length > 0) {
				var prefab = Resources.Load("cutin/cutin_gacha") as GameObject;
				var model = EventCutinPopupDataModel.CreateModel(EventCutinType.Gacha, prefab, getCharaParams);
				yield return Instance.StartCoroutine(ShowPopup(model));
			}
		}

		// NewCharacterCutin
		public static IEnumerator ShowNewCharacterCutin(ExtraResult[] extraResults) {
			var getCharaParams = MakeGetCharaParams(extraResults);
			yield return Instance.StartCoroutine(ShowNewCharacterCutin(getCharaParams));
		}
		/// <summary>
		/// After the popup closes, adds the "character_ascended" tutorial condition once if any
		/// result has the type "ascension".
		/// </summary>
		public static IEnumerator ShowNewCharacterCutin(AddCharacterResponse[] addCharacterResults) {
			var getCharaParams = MakeGetCharaParams(addCharacterResults);
			yield return Instance.StartCoroutine(ShowNewCharacterCutin(getCharaParams));
			foreach(var result in addCharacterResults)
			{
				if(result.Type == "ascension"){
					TutorialController.Instance.AddCondition("character_ascended");
					break;
				}
			}
		}
		/// <summary>
		/// Shared by both public overloads; skips the popup when the list is empty.
		/// </summary>
		static IEnumerator ShowNewCharacterCutin(GetCharaParam[] getCharaParams) {
			if(getCharaParams.Length > 0) {
				var prefab = Resources.Load("cutin/cutin_new_character") as GameObject;
				var model = EventCutinPopupDataModel.CreateModel(EventCutinType.NewCharacter, prefab, getCharaParams);
				yield return Instance.StartCoroutine(ShowPopup(model));
			}
		}
	}
}
