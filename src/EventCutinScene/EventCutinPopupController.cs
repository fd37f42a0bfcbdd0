/*
 * Plays one short animated overlay ("cutin") chosen by the data model, then closes itself. Start
 * reads the model, picks a coroutine by cutin type and passes it the payload, cast by GetData to
 * the type that case expects. Each coroutine instantiates the prefab under a parent object and
 * configures it through the prefab's handler component. Timed cutins close after a fixed wait.
 * Tap-driven cutins store a clickCallback that OnNext runs. Every path ends in ClosePopup, which
 * runs the model's end callback, marks the model finished, destroys characterCutinParent and
 * closes the popup.
 */
using System;
using System.Collections;
using UnityEngine;
using BridaFen.SceneTransitionManager;
using ThriftMasterData;
using BridaFen.Supernova.Client;

namespace EventCutinScene
{
	/// <summary>
	/// Payload item for the Gacha and NewCharacter cutins; each entry is later passed to
	/// CharacterRevealHandler.RevealInfo along with stats built from CharId.
	/// </summary>
	public class GetCharaParam
	{
		public int CharId;
		public string Type;
		public int Value;
		
		public GetCharaParam(int charId, string type, int value)
		{
			this.CharId = charId;
			this.Type = type;
			this.Value = value;
		}
	}

	/// <summary>
	/// Payload for the BattleSkill cutin; Team is passed to BattleSkillCutinHandler.SetColor.
	/// </summary>
	public class BattleSkillParam
	{
		public int CharId;
		public string SkillName;
		public Const.Team Team;

		public BattleSkillParam(int charId, string skillName, Const.Team team)
		{
			this.CharId = charId;
			this.SkillName = skillName;
			this.Team = team;
		}
	}

	/// <summary>
	/// Payload for the PvP cutin; the two league values are used as lookup keys into master data
	/// PvpLeague by PvpOpponentFoundCutinHandler.Setup.
	/// </summary>
	public class PvpOpponentFoundParam
	{
		public int PlayerCharId;
		public int OpponentCharId;
		public int PlayerLeague;
		public int OpponentLeague;
		public string PlayerName;
		public string OpponentName;
		public bool IsLivePlayer;

		public PvpOpponentFoundParam(int playerCharId, int opponentCharId, int playerLeauge, int opponentLeague, string playerName, string opponentName, bool isLivePlayer)
		{
			PlayerCharId = playerCharId;
			OpponentCharId = opponentCharId;
			PlayerLeague = playerLeauge;
			OpponentLeague = opponentLeague;
			PlayerName = playerName;
			OpponentName = opponentName;
			IsLivePlayer = isLivePlayer;
		}
	}

	/// <summary>
	/// Payload for the Evolve cutin; both ids go to EvolveCutinHandler.PlayAnimation.
	/// </summary>
	public class EvolveParam
	{
		public int OriginalCharId;
		public int EvolvedCharId;

		public EvolveParam(int origId, int evolvedId)
		{
			OriginalCharId = origId;
			EvolvedCharId = evolvedId;
		}
	}

	public class ResearchCompleteParam
	{
		public int CharacterId;
		public string ResearchName;
		public string IconPath;

		public ResearchCompleteParam(int characterId, string researchName, string iconPath)
		{
			CharacterId = characterId;
			ResearchName = researchName;
			IconPath = iconPath;
		}
	}
	
	/// <summary>
	/// The data model for creating a EventCutinPopupController. 
	/// </summary>
	public class EventCutinPopupDataModel : StandardPopupDataModel
	{
		/// <summary>
		/// Protected so that instances are made through CreateModel or a subclass.
		/// </summary>
		protected EventCutinPopupDataModel()
		{
		}

		//
		// Methods
		//
		public T GetData<T>()
		{
			// Plain cast of the stored payload: a mismatched type throws InvalidCastException. A
			// null payload returns null for reference types but throws for value types such as
			// int.
			return (T)this.data;
		}

		/// <summary>
		/// The data object must match what Start reads for the given type: GetCharaParam[] for
		/// Gacha and NewCharacter, int for Character and Absolve, string for Text, and the matching
		/// param class for the others.
		/// </summary>
		public static EventCutinPopupDataModel CreateModel(EventCutinManager.EventCutinType type, GameObject animationPrefab, object data, Action endCallback = null)
		{
			return new EventCutinPopupDataModel
			{
				scene = SceneRegistry.Scene.EventCutinPopupScene,
				animationPrefab = animationPrefab,
				data = data,
				endCallback = endCallback,
				cutinType = type,
			};
		}

		//
		// Fields
		//
		public GameObject animationPrefab;
		/// <summary>
		/// Set to true by ClosePopup, after endCallback has run.
		/// </summary>
		public bool isFinished;
		/// <summary>
		/// Copied by the controller in Start and invoked from ClosePopup.
		/// </summary>
		public Action endCallback;
		public EventCutinManager.EventCutinType cutinType;
		private object data;

		// A path for the background texture proxy to change it.
		public string BackgroundPath
		{
			get;
			set;
		}
	}
	
	/// <summary>
	/// The real implementatation of the popup that does something
	/// </summary>
	[RequireComponent(typeof(AssetBundleContainer))]
	public class EventCutinPopupController : PopupController
	{
		private AssetBundleContainer assetBundleContainer;
		private Action endCallback;
		protected EventCutinPopupDataModel model;
		
		public GameObject animationParent;
		public GameObject characterCutinParent;
		public NGUITextureProxy background;
		
		
		private Action clickCallback;
		
		// Components and misc
		MasterData masterData = ModelManager.Instance.Get<MasterData> ();
		
		void Start()
		{
			assetBundleContainer = GetComponent<AssetBundleContainer>();
			// If sceneModel is not this model type, model is null and nothing plays, so the popup
			// never closes itself.
			model = this.sceneModel as EventCutinPopupDataModel;
			
            if (model != null)
            {
                endCallback = model.endCallback;
				
				// A type with no case here starts no coroutine, so nothing ever calls ClosePopup.
				// The background change below still applies.
				switch(model.cutinType)
                {
                    case EventCutinManager.EventCutinType.Regular:						
						StartCoroutine(ShowCutin(model.animationPrefab));
						break;
						
					case EventCutinManager.EventCutinType.BattleSkill:
						BattleSkillParam skillParams = model.GetData<BattleSkillParam>();
						StartCoroutine(ShowBattleSkillCutin(model.animationPrefab, skillParams.CharId, skillParams.SkillName, skillParams.Team));
						break;
						
					case EventCutinManager.EventCutinType.Gacha:
						StartCoroutine(ShowGachaCutin(model.animationPrefab, model.GetData<GetCharaParam[]>()));
						break;
						
					case EventCutinManager.EventCutinType.NewCharacter:
						StartCoroutine(ShowNewCharacterCutin(model.animationPrefab, model.GetData<GetCharaParam[]>()));
						break;
						
					case EventCutinManager.EventCutinType.Text:
						StartCoroutine(ShowTextCutin(model.animationPrefab, model.GetData<string>()));
						break;
						
					case EventCutinManager.EventCutinType.PvpOpponentFound:
						StartCoroutine(ShowPvpOpponentFoundCutin(model.animationPrefab, model.GetData<PvpOpponentFoundParam>()));
						break;

					case EventCutinManager.EventCutinType.Character:
						int charId = model.GetData<int>();
						StartCoroutine(ShowCutinWithCharacter(model.animationPrefab, charId));
						break;

				case EventCutinManager.EventCutinType.ResearchComplete:
						StartCoroutine(ShowResearchCompleteCutin(model.animationPrefab, model.GetData<ResearchCompleteParam>()));
						break;

				case EventCutinManager.EventCutinType.Evolve:
						StartCoroutine(ShowEvolveCutin(model.animationPrefab, model.GetData<EvolveParam>()));
						break;
						
				case EventCutinManager.EventCutinType.Absolve:
						StartCoroutine(ShowAbsolveCutin(model.animationPrefab, model.GetData<int>()));
						break;

				case EventCutinManager.EventCutinType.StageResults:
						StartCoroutine(ShowStageResults(model.animationPrefab, model.GetData<StageEvent.StageResult>()));
						break;
				            
                }

				// Check if we need to change the background image
				// If so, then change the asset id
				if (!string.IsNullOrEmpty(model.BackgroundPath))
				{
					// Runs after the chosen coroutine has started, and that coroutine runs up to
					// its first yield inside StartCoroutine. The cutin is therefore already
					// instantiated when the background changes.
					background.ChangeAsset((AssetId)model.BackgroundPath);
				}
            }
		}

		/// <summary>
		/// Bound to taps. Only the Gacha, NewCharacter, ResearchComplete, Evolve and Absolve cases
		/// set clickCallback, so taps do nothing on the timed cutins.
		/// </summary>
		public void OnNext()
		{
			if (clickCallback != null)
			{
				clickCallback();
			}
		}
	
		/// <summary>
		/// Lifts this popup's camera to depth 11 when the object has a Camera; without one, the
		/// camera setup is left unchanged.
		/// </summary>
		protected override void AdjustCameraAndPosition()
		{
			var camera = GetComponent<Camera>();
			if ( camera == null )
			{
				return;
			}

			camera.depth = 11f;

		}

		/// <summary>
		/// Timed cutin: it shows for 1.5 seconds, then closes, and taps are ignored.
		/// </summary>
		private IEnumerator ShowCutin(GameObject prefab)
		{
			GameObject animationCutin = InstantiateCutin(prefab, animationParent);			
			animationCutin.SetActive(true);			
			yield return new WaitForSeconds(1.5f);			
			ClosePopup();
		}
		
		/// <summary>
		/// Configures the handler with character, label and team color before activation, so the
		/// first visible frame is already set up.
		/// </summary>
		private IEnumerator ShowBattleSkillCutin(GameObject prefab, int charId, string skillName, Const.Team team)
		{
			GameObject characterCutin = InstantiateCutin(prefab, characterCutinParent);
			BattleSkillCutinHandler characterCutinHandler = characterCutin.GetComponent<BattleSkillCutinHandler>();
			characterCutinHandler.SetCharacter(charId);
			characterCutinHandler.SetLabel(skillName);
			characterCutinHandler.SetColor(team);			
			characterCutin.SetActive(true);			
			yield return new WaitForSeconds(1.5f);
			ClosePopup();
		}
		
		/// <summary>
		/// Same as the timed cutins but held for 2.5 seconds.
		/// </summary>
		private IEnumerator ShowPvpOpponentFoundCutin(GameObject prefab, PvpOpponentFoundParam param)
		{
			GameObject animationCutin = InstantiateCutin(prefab, characterCutinParent);
			PvpOpponentFoundCutinHandler animationCutinHandler = animationCutin.GetComponent<PvpOpponentFoundCutinHandler>();
			animationCutinHandler.Setup(param);
			animationCutin.SetActive(true);			
			yield return new WaitForSeconds(2.5f);
			ClosePopup();
		}
		
		private IEnumerator ShowGachaCutin(GameObject prefab, GetCharaParam[] getCharaParams)
		{
			GameObject characterCutin = InstantiateCutin(prefab, characterCutinParent);
			GachaCutinHandler characterCutinHandler = characterCutin.GetComponent<GachaCutinHandler>();
			characterCutinHandler.SetCharacters(getCharaParams);			
			
			// Each tap advances to the next character. The handler returns false once the last one
			// has been passed, and that closes the popup. Taps before its intro delay ends return
			// true, so they are ignored.
			clickCallback = () => 
			{
				// Go through the characters first
				bool present = characterCutinHandler.OnNext();
				
				if (present == false)
				{
					ClosePopup ();
				}
			};
			
			characterCutin.SetActive(true);			
			StartCoroutine(characterCutinHandler.StartAnimationSequence());
			// This coroutine only sets things up. The handler's sequence runs separately, started
			// on this controller, so it keeps running after this coroutine ends.
			yield return 0;
		}
		
		private IEnumerator ShowNewCharacterCutin(GameObject prefab, GetCharaParam[] getCharaParams)
		{
			GameObject characterCutin = InstantiateCutin(prefab, characterCutinParent);
			NewCharacterCutinHandler characterCutinHandler = characterCutin.GetComponent<NewCharacterCutinHandler>();
			characterCutinHandler.SetCharacters (getCharaParams);

			clickCallback = () =>
			{
				bool present = characterCutinHandler.OnNext();
				
				if (present == false)
				{
					ClosePopup ();
				}
			};
			
			characterCutin.SetActive(true);
			StartCoroutine(characterCutinHandler.StartAnimationSequence());
			yield return 0;
		}

		private IEnumerator ShowTextCutin(GameObject prefab, string text)
		{
			GameObject animationCutin = InstantiateCutin(prefab, animationParent);
			// Uses the first UILabel found in the prefab's children. If there is none, the text is
			// dropped, but the popup still closes after 1 second.
			UILabel label = animationCutin.GetComponentInChildren<UILabel>();

			if (label != null)
			{
				label.text = text;
			}

			animationCutin.SetActive(true);

			yield return new WaitForSeconds(1f);

			ClosePopup();
		}

		private IEnumerator ShowCutinWithCharacter(GameObject prefab, int charId)
		{
			// The id is applied to the first CharacterProxy under the prefab, if there is one;
			// otherwise the prefab shows as it is.
			GameObject characterCutin = InstantiateCutin(prefab, characterCutinParent);
			CharacterProxy charProxy = characterCutin.GetComponentInChildren<CharacterProxy>();

			if (charProxy != null)
			{
				charProxy.CharacterId = charId;
			}

			characterCutin.SetActive(true);

			yield return new WaitForSeconds(1.5f);

			ClosePopup();
		}

		private IEnumerator ShowResearchCompleteCutin(GameObject prefab, ResearchCompleteParam param)
		{
			GameObject characterCutin = InstantiateCutin(prefab, characterCutinParent);
			ResearchCompleteCutinHandler handler = characterCutin.GetComponent<ResearchCompleteCutinHandler>();

			if (handler != null)
			{
				handler.Setup(param.CharacterId, param.ResearchName, param.IconPath);
			}

			// No timeout: the popup stays until the first tap.
			clickCallback = () =>
			{
				ClosePopup();
			};

			characterCutin.SetActive(true);
			yield return 0;
		}

		private IEnumerator ShowEvolveCutin(GameObject prefab, EvolveParam param)
		{
			GameObject characterCutin = InstantiateCutin(prefab, characterCutinParent);
			characterCutin.SetActive(true);
			
			EvolveCutinHandler handler = characterCutin.GetComponent<EvolveCutinHandler>();
			if (handler != null)
			{
				// The animation is started on this controller. A tap closes the popup even while
				// the animation is still playing.
				StartCoroutine(handler.PlayAnimation(param.OriginalCharId, param.EvolvedCharId));
			}
			
			clickCallback = () =>
			{
				ClosePopup();
			};
			
			yield return 0;
		}

		private IEnumerator ShowAbsolveCutin(GameObject prefab, int soulId)
		{
			GameObject characterCutin = InstantiateCutin(prefab, characterCutinParent);
			characterCutin.SetActive(true);
			
			AbsolveCutinHandler handler = characterCutin.GetComponent<AbsolveCutinHandler>();
			
			if (handler != null)
			{
				// Same flow as Evolve: the handler's animation runs, and any tap closes the popup.
				StartCoroutine(handler.PlayAnimation(soulId));
			}
			
			clickCallback = () =>
			{
				ClosePopup();
			};
			
			yield return 0;
		}
		
		private IEnumerator ShowStageResults(GameObject prefab, StageEvent.StageResult results)
		{
			GameObject parent = InstantiateCutin(prefab, animationParent);
			StageResultsCutinHandler handler = parent.GetComponent<StageResultsCutinHandler>();
			parent.SetActive(true);
			
			// Blocks until ShowResults returns, which happens only after the user has tapped
			// through both the coin and the experience stages.
			yield return StartCoroutine(handler.ShowResults(results));
			
			ClosePopup();
		}

		private void ClosePopup()
		{			
			// The callback runs before the model is marked finished and before the objects are
			// torn down.
			if (endCallback != null)
			{
				endCallback();
			}
			
			model.isFinished = true;
			// Only characterCutinParent is destroyed; cutins placed under animationParent stay
			// until the popup itself closes.
			Destroy(characterCutinParent);

			this.Close();
		}

		GameObject InstantiateCutin(GameObject prefab, GameObject parent)
		{
			// With transform.parent assigned directly, the world position and scale are kept. The
			// local position and scale are then reset, so the cutin sits at the parent's origin at
			// unit scale; rotation is not reset.
			GameObject obj = (GameObject)Instantiate(prefab);			
			obj.transform.parent = parent.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			return obj;
		}
	}
}
