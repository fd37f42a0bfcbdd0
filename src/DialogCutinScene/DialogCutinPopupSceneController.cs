/*
 * Plays a scripted dialog of cutins in a popup, with up to two Spine characters on the left and
 * right sides, a text label and choice buttons. Start reads the cutin array, the end callback and
 * the shared event queue from the popup's data model. LoadCharacters then registers and awaits one
 * bundle per distinct character before StartCutin begins. NextCutin advances through the array on
 * taps, while the skip button is held, or after a choice the server has answered. ShowCutin
 * decides for each cutin which side speaks, swapping or fading characters as needed. Past the last
 * cutin, ClosePopup plays exit animations, runs the callback and closes the popup.
 */
using UnityEngine;
using BridaFen.Supernova.Client;
using BridaFen.SceneTransitionManager;
using ThriftMasterData;
using System.Collections;
using System.Collections.Generic;
using System;

namespace DialogCutinScene {
	/// <summary>
	/// Start fetches this component, and it holds the character bundles registered in
	/// LoadCharacters.
	/// </summary>
	[RequireComponent(typeof(AssetBundleContainer))]
	public class DialogCutinPopupSceneController : PopupController {
		// stage event type of a cutin event
		private const int CutinEventType = 17;

		// main containers
		public GameObject characters;

		/// <summary>
		/// Parents for each side's character instance; SetCharacterObject takes the Animator and
		/// SpineColor from these objects.
		/// </summary>
		public GameObject leftCharacter;
		public GameObject rightCharacter;

		// name labels
		public UILabel leftName;
		public UILabel rightName;

		// smear objects
		public GameObject leftSmear;
		public GameObject rightSmear;

		// dialog & buttons
		public UILabel dialogText;
		public DialogCutinChoiceButtonController choice1;
		public DialogCutinChoiceButtonController choice2;
		public DialogCutinChoiceButtonController choice3;
		public BBUIButton skipBtn;

		public PrefabProxy backgroundProxy;

		/// <summary>
		/// Stays false until every character bundle has loaded, so taps and skip do nothing before
		/// then.
		/// </summary>
		private bool allLoaded = false;

		private AssetBundleContainer assetBundleContainer;

		private System.Action endCallback;
		private LinkedList<StageEvent> eventQueue;

		/// <summary>
		/// One record per screen side; ShowCutin picks which record to use from the cutin's
		/// template string.
		/// </summary>
		DialogSideInfo leftSide = new DialogSideInfo();
		DialogSideInfo rightSide = new DialogSideInfo();

		// cutin data
		bool choiceMoment = true;
		/// <summary>
		/// Set while a choice request is in flight, so further button presses are ignored until the
		/// response arrives.
		/// </summary>
		bool choiceMade = false;
		/// <summary>
		/// Set once the close sequence has started, so it runs only once.
		/// </summary>
		bool closing = false;
		/// <summary>
		/// -1 means no cutin has been shown yet; NextCutin increments before indexing, so its first
		/// call shows index 0.
		/// </summary>
		int currentIndex = -1;
		Cutin[] cutins;

		// records which character is in which side
		class DialogSideInfo {
			/// <summary>
			/// A charId of 0 means no character has been placed on the side; the show and hide
			/// helpers check charId &gt; 0 before animating.
			/// </summary>
			public int charId;
			public string charName;
			public bool active;
			public string action;

			public GameObject characterParent;
			public Animator animator;
			public SpineColor colorController;
			public UILabel nameLabel;
			public GameObject smear;

			public DialogSideInfo() {}

			public void SetCharacterObject(GameObject obj) {
				characterParent = obj;
				animator = obj.GetComponent<Animator>();
				colorController = obj.GetComponent<SpineColor>();
			}
		}
		
		/// <summary>
		/// Character master table, used by ShowCutin to turn a cutin's CharId into the character's
		/// name, Id and facing.
		/// </summary>
		private MasterData masterData = ModelManager.Instance.Get<MasterData>();

		protected DialogCutinPopupDataModel model;
		
		/// <summary>
		/// Wires each side record to its scene objects and buttons, then resolves the data model.
		/// Loading starts only when the model has a cutin array, and the background is swapped
		/// independently of that.
		/// </summary>
		void Start() {
			assetBundleContainer = GetComponent<AssetBundleContainer>();

			leftSide.SetCharacterObject(leftCharacter);
			rightSide.SetCharacterObject(rightCharacter);

			leftSide.nameLabel = leftName;
			leftSide.smear = leftSmear;
			rightSide.nameLabel = rightName;
			rightSide.smear = rightSmear;

			choice1.SetOnClick(OnChoice1);
			choice2.SetOnClick(OnChoice2);
			choice3.SetOnClick(OnChoice3);

			// Each press starts a new FastForward coroutine, which keeps running only while the
			// button stays held.
			var skipbutton = skipBtn.GetComponent<BBUIButton>();
			skipbutton.onPress.Add(new EventDelegate(
				() => {
					StartCoroutine("FastForward");
				}
			));

			dialogText.text = string.Empty;
			// Falls back to the popup manager's current data model when none was assigned.
			if(sceneModel == null) {
				Debug.LogWarning("DialogCutinPopupDataModel: Scenemodel is null!");
				sceneModel = PopupManager.CurrentPopupDM;
			}
			model = sceneModel as DialogCutinPopupDataModel;
			if(model != null) {
				if(model.cutins != null) {
					cutins = model.cutins;
					endCallback = model.endCallback;
					eventQueue = model.eventQueue;

					StartCoroutine(LoadCharacters());
				}

				if(model.Background != null) {
					backgroundProxy.ChangeAsset(model.Background);
				}
			}
			else {
				Debug.Log("DialogCutinPopupDataModel: model is null: " + sceneModel);
			}
		}

		/// <summary>
		/// While the skip button is held, advances one cutin every 0.2 seconds and stops at choice
		/// cutins until the choice is made.
		/// </summary>
		IEnumerator FastForward() {
			while(skipBtn.IsPressed) {
				// speed up the nextCutin by having a small wait between skipped dialogs
				yield return new WaitForSeconds(0.2f);
				if(!choiceMoment && allLoaded) {
					NextCutin();
				}
			}
		}

		/// <summary>
		/// Advances by one cutin on a tap, unless choices are on screen or bundles are still
		/// loading.
		/// </summary>
		public void OnEmptyTouch() {
			if(!choiceMoment && allLoaded) {
				NextCutin();
			}
		}

		// MARK: load & show character data

		IEnumerator LoadCharacters() {
			Debug.Log("DialogCutinPopupScene: LoadCharacters");
			// A set, so a character who appears in many cutins registers its bundle only once; ids
			// of 0 or less mean no speaker and load nothing.
			var characterIds = new HashSet<int>();
			foreach(var cutin in cutins) {
				if(cutin.CharId > 0) {
					characterIds.Add(cutin.CharId);
				}
			}
			foreach(var charId in characterIds) {
				// The key "spineCharacter" + id must match the key SwapCharacter uses to fetch the
				// instance; for example, id 12 becomes "spineCharacter12".
				assetBundleContainer.RegisterBundle<GameObject>("spineCharacter" + charId, string.Format("Assets/AssetBundles/Characters/{0}/full_ab.prefab", charId));
			}
			Debug.Log("DialogCutinPopupScene: waiting for bundles");
			yield return StartCoroutine(assetBundleContainer.WaitForBundles());
			Debug.Log("DialogCutinPopupScene: done waiting for bundles");
			allLoaded = true;

			StartCoroutine(StartCutin());
		}
		
		// MARK: dialog flow control

		IEnumerator StartCutin() {
			// Resets the index so that the first NextCutin call, after a half-second pause, shows
			// cutin 0.
			currentIndex = -1;
			yield return new WaitForSeconds(0.5f);
			NextCutin();
		}

		void NextCutin() {
			++currentIndex;
			// Past the end, the closing flag makes sure repeated taps or skip ticks start
			// ClosePopup only once.
			if(currentIndex >= cutins.Length) {
				if(!closing) {
					closing = true;
					StartCoroutine(ClosePopup());
				}
				return;
			}
			var cutin = cutins[currentIndex];

			// A choice cutin sets choiceMoment, which blocks tap and skip advancing until the
			// response to MakeChoice calls HideChoices.
			if(cutin.NumChoices > 0) {
				choiceMoment = true;
			}
			else {
				choiceMoment = false;
			}

			ShowCutin(cutin);
		}

		/// <summary>
		/// Plays the exit animation on each occupied side and waits one second for it. Then it
		/// destroys the character container, runs the end callback and closes the popup.
		/// </summary>
		IEnumerator ClosePopup() {
			if(leftSide.charId > 0) {
				leftSide.animator.CrossFade("exit", 0f);
			}
			if(rightSide.charId > 0) {
				rightSide.animator.CrossFade("exit", 0f);
			}
			yield return new WaitForSeconds(1f);
			Destroy(characters);
			if(endCallback != null) {
				endCallback();
			}
			Close();
		}

		/// <summary>
		/// Renders one cutin. A cutin with no matching master Character hides both sides. Otherwise
		/// the template string picks the speaking side: for example, "left_open" selects the left
		/// side with the action "enter" and fades out the right side. If the same character already
		/// occupies that side, it is only faded back in; a different character is swapped in and
		/// plays the template's action.
		/// </summary>
		void ShowCutin(Cutin cutin) {
			Debug.Log("DialogCutinPopupScene: ShowCutin1");
			Character character = null;
			masterData.Character.TryGetValue(cutin.CharId, out character);
			string charName = null;

			if(character != null) {
				charName = character.Name;
			}

			if(charName == null) {
				SetSideInactive(leftSide);
				SetSideInactive(rightSide);
			}
			else {
				var side = GetSide(cutin.TemplateType);
				var otherSide = GetOtherSide(cutin.TemplateType);
				if(side != null) {
					if(side.charId == character.Id) {
						if(!side.active) {
							SetSideActive(side);
						}
					}
					else {
						SwapCharacter(side, character);
						side.action = GetAction(cutin.TemplateType);
						side.active = true;
						AnimateSide(side);
					}
					// The speaker's smear is turned on after SetSideActive has hidden it, so the
					// active side ends with its smear visible.
					side.smear.SetActive(true);
					side.nameLabel.text = charName;
				}
				if(otherSide != null) {
					SetSideInactive(otherSide);
				}
				// A template that names neither side hides both sides.
				if(side == null && otherSide == null) {
					SetSideInactive(leftSide);
					SetSideInactive(rightSide);
				}
			}

			// A null text keeps the previous line on screen.
			if(cutin.Text != null) {
				dialogText.text = cutin.Text;
			}
			ShowChoices(cutin);

			// disable 'skip' button if showing choices
			if(cutin.NumChoices > 0) {
				skipBtn.gameObject.SetActive(false);
			}
			else {
				skipBtn.gameObject.SetActive(true);
			}
			Debug.Log("DialogCutinPopupScene: ShowCutin2");
		}


		/// <summary>
		/// Replaces a side's character with a fresh instance from the loaded bundle. The old
		/// children are destroyed first. The instance takes the parent's layer down its whole
		/// hierarchy, is centered, and gets a mirrored x scale when the character faces right. Its
		/// skeleton starts on "idle" and is handed to the side's SpineColor. If the bundle yields
		/// no instance, the side keeps its new id and name but shows its old visuals.
		/// </summary>
		void SwapCharacter(DialogSideInfo side, Character character) {
			side.charId = character.Id;
			side.charName = character.Name;
			var bundleName = "spineCharacter" + character.Id;
			var obj = assetBundleContainer.GetInstance<GameObject>(bundleName);
			if(obj == null) {
				string message = "AssetBundleContainer unable to get character " + bundleName;
				Debug.LogError(message);
				Reporting.ReportBreadcrumb(message);
				return;
			}
			side.characterParent.transform.DestroyChildren();
			obj.layer = side.characterParent.layer;
			ChangeLayerRecursive(obj);
			obj.transform.parent = side.characterParent.transform;
			obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			if(character.FacingRight) {
				obj.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			else {
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			var skeletonAnimation = obj.GetComponentInChildren<SkeletonAnimation>();
			if(skeletonAnimation == null) {
				string message = character.Id + ": could not get SkeletonAnimation component";
				Debug.LogError(message);
				Reporting.ReportBreadcrumb(message);
			}
			skeletonAnimation.AnimationName = "idle";

			SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.Page);

			side.colorController.SetSkeleton(skeletonAnimation);
			obj.SetActive(true);
		}

		/// <summary>
		/// Depth-first copy of the root's layer: each child takes its parent's layer, which below
		/// the first level equals the root's layer.
		/// </summary>
		void ChangeLayerRecursive(GameObject obj) {
			foreach(Transform t in obj.transform) {
				t.gameObject.layer = obj.layer;
				ChangeLayerRecursive(t.gameObject);
			}
		}

		/// <summary>
		/// Fades out only a side that holds a character and is currently shown; the smear and name
		/// are cleared in every case.
		/// </summary>
		void SetSideInactive(DialogSideInfo side) {
			if(side.charId > 0 && side.active) {
				side.active = false;
				side.action = "fadeOut";
				AnimateSide(side);
			}
			side.smear.SetActive(false);
			side.nameLabel.text = string.Empty;
		}

		/// <summary>
		/// Fades in a character that is placed but hidden and plays the page sound; the smear is
		/// hidden here and re-enabled by ShowCutin.
		/// </summary>
		void SetSideActive(DialogSideInfo side) {
			if(side.charId > 0 && !side.active) {
				side.active = true;
				side.action = "fadeIn";
				AnimateSide(side);
				SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.Page);
			}
			side.smear.SetActive(false);
		}

		void AnimateSide(DialogSideInfo side) {
			side.animator.CrossFade(side.action, 0f);
		}

		/// <summary>
		/// Returns the side whose name appears in the template string, or null when neither name
		/// appears.
		/// </summary>
		DialogSideInfo GetSide(string template) {
			if(template.Contains("left")) {
				return leftSide;
			}
			else if(template.Contains("right")) {
				return rightSide;
			}
			return null;
		}

		DialogSideInfo GetOtherSide(string template) {
			if(template.Contains("right")) {
				return leftSide;
			}
			else if(template.Contains("left")) {
				return rightSide;
			}
			return null;
		}

		/// <summary>
		/// Maps "open" to the "enter" animation state and "exit" to "exit"; any other template
		/// gives null.
		/// </summary>
		string GetAction(string template) {
			if(template.Contains("open")) {
				return "enter";
			}
			else if(template.Contains("exit")) {
				return "exit";
			}
			return null; 
		}

		// MARK: button controls
		void OnChoice1() {
			MakeChoice(1);
		}

		void OnChoice2() {
			MakeChoice(2);
		}

		void OnChoice3() {
			MakeChoice(3);
		}

		void OnChoice4() {
			MakeChoice(4);
		}

		/// <summary>
		/// Sends the chosen option to the server and continues the dialog from its answer. The call
		/// is ignored when the choice number is above the cutin's NumChoices, when there is no
		/// current cutin, or while a request is still pending. For cutin 42 and choice 2 the
		/// payload is {"id" : 42, "choice" : 2}.
		/// </summary>
		void MakeChoice(int choice) {
			Cutin currentCutin = null;
			if(currentIndex >= 0 && currentIndex < cutins.Length) {
				currentCutin = cutins[currentIndex];
				if(currentCutin.NumChoices < choice) {
					return;
				}
			}
			if(choiceMade || currentCutin == null) {
				return;
			}
			choiceMade = true;
			int cutinId = currentCutin.Id;

			//sending data 
			string sendData = string.Format("{{\"id\" : {0}, \"choice\" : {1}}}", cutinId, choice);

			StartCoroutine(BBRequest.Post<SupernovaResponseData<StageEventResponse>>("/cutin/makeChoice", sendData,
				(response)=>{
					var events = response.Result.StageEvents;
					var first = true; // True until first non-cutin event
					LinkedListNode<StageEvent> lastAdded = null;

					Debug.LogWarning("response.Result.StageEvents: " + response.Result.StageEvents.Length);
					foreach(var stageEvent in response.Result.StageEvents) {
						Debug.LogWarning("GO GO GO: " + currentCutin.NumChoices);
						if(stageEvent.Type == CutinEventType && first) {
							var cutinContents = stageEvent.GetContents<StageEvent.CutinEvent>();
							int additionalCutinId = cutinContents.CutinId;
							AddAddinitionCutins(additionalCutinId);
						}
						else {
							first = false;
							// Inserted at the front of the queue in the order they were returned.
							if(lastAdded == null) {
								lastAdded = eventQueue.AddFirst(stageEvent);
							}
							else {
								lastAdded = eventQueue.AddAfter(lastAdded, stageEvent);
							}
						}
					}

					// Hiding the choices clears choiceMoment, so taps and skip work again, and
					// then the dialog moves on.
					HideChoices(currentCutin.NumChoices);
					NextCutin();
					choiceMade = false;
				},
				null
			));
		}

		// MARK: choice control

		void ShowChoices(Cutin cutin) {
			int numOfChoices = cutin.NumChoices;
			if(numOfChoices > 1 && numOfChoices < 4) {
				choice1.Show(numOfChoices, cutin.ChoiceText1);
				choice2.Show(numOfChoices, cutin.ChoiceText2);
				choice3.Show(numOfChoices, cutin.ChoiceText3);
			}
		}

		void HideChoices(int numOfChoices) {
			if(numOfChoices > 1 && numOfChoices < 4) {
				choiceMoment = false;
				choice1.Hide(numOfChoices);
				choice2.Hide(numOfChoices);
				choice3.Hide(numOfChoices);
			}
		}

		/// <summary>
		/// Appends the cutins fetched for the given id after the current ones, so they play once
		/// the remaining cutins are done; nothing is added when the current array is empty.
		/// </summary>
		void AddAddinitionCutins(int cutinId) {
			var addCutins = DialogCutinManager.GetCutins(cutinId);
			if(cutins.Length > 0) {
				var list = new List<Cutin>(cutins);
				list.AddRange(addCutins);
				cutins = list.ToArray();
			}
		}
	}
}
