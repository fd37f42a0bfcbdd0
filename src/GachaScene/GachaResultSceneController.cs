/*
 * Builds the gacha result screen. Start passes the scene model to Initialize, which sorts the main
 * and gacha results into commander entries and items, counts the ones bound for the inbox, and
 * instantiates one prefab per entry under the container. A coroutine then plays the cut-in for the
 * main results and, after it ends, shows at most one inbox warning. OnNextClick returns to the
 * gacha scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GachaScene
{
	public class GachaResultSceneController : BBSceneController<GachaResultModel>
	{
		public GameObject container;
		public GameObject commanderPrefab;
		public GameObject itemPrefab;

		/// <summary>
		/// Maps each character id to the type string of its result, with one entry per id, so
		/// repeated pulls of the same character give a single card.
		/// </summary>
		private Dictionary<int, string> commanderResults = new Dictionary<int, string>();
		private List<ExtraResult> itemResults = new List<ExtraResult>();
		/// <summary>
		/// Counts of results sent to the inbox; they only decide which warning popup appears.
		/// </summary>
		private int inboxCommanderCount = 0;
		private int inboxGearCount = 0;
		private int inboxSoulsCount = 0;

		void Start()
		{
			GachaResultModel model = null;
			if (sceneModel != null)
			{
				model = sceneModel as GachaResultModel;
			}

			Initialize(model);
			StartCoroutine(ShowResult());
		}

		public void OnNextClick()
		{
			BridaFen.SceneTransitionManager.SceneTransitionManager.PushToScene(SceneRegistry.Scene.GachaScene, null, false);
		}

		IEnumerator ShowResult()
		{
			// Waiting on the cut-in coroutine makes the inbox warning appear only after the cut-in
			// finishes.
			yield return StartCoroutine(EventCutinScene.EventCutinManager.ShowGachaCutin(model.GachaResponse.GetMainExtraResults()));
			ShowInboxResult();
		}

		void ShowInboxResult()
		{
			// Commanders come first, then souls, then gears; only the first non-zero count gets a
			// popup.
			if (inboxCommanderCount > 0)
			{
				ShowInboxPopup("commanders");
			}
			else if (inboxSoulsCount > 0)
			{
				ShowInboxPopup("souls");
			}
			else if (inboxGearCount > 0)
			{
				ShowInboxPopup("gears");
			}
		}

		void ShowInboxPopup(string type)
		{
			string message = string.Format("You have too many {0}. New {1} will be sent to your inbox.", type, type);
			var inboxPopup = BridaFen.SceneTransitionManager.StandardPopupDataModel.Ok("Warning", message);
			BridaFen.SceneTransitionManager.PopupManager.Show(inboxPopup);
		}

		protected void Initialize(GachaResultModel model)
		{
			ExtraResult[] mainResults = model.GachaResponse.GetMainExtraResults();
			ExtraResult[] gachaResults = model.GachaResponse.GetGachaExtraResults();

			// Main results are parsed before gacha results, so for a repeated character the gacha
			// result's type is the one that may replace the earlier entry.
			ParseResults(mainResults);
			ParseResults(gachaResults);

			foreach (KeyValuePair<int, string> kvp in commanderResults)
			{
				GameObject commander = Instantiate(commanderPrefab) as GameObject;
				commander.transform.parent = container.transform;
				commander.transform.localScale = Vector3.one;
				commander.transform.localPosition = Vector3.zero;

				// The card is marked new when the stored type equals Add, compared without regard
				// to case.
				AddCommander(commander, kvp.Key, kvp.Value.ToUpper() == Const.GetCharacterType.Add.ToString().ToUpper());
			}

			foreach (ExtraResult itemResult in itemResults)
			{
				GameObject item = Instantiate(itemPrefab) as GameObject;
				item.transform.parent = container.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = Vector3.zero;

				AddItem(item, itemResult);
			}
		}

		private void AddCommander(GameObject newCommander, int id, bool isNew)
		{
			CommanderInitializer commanderInitializer = newCommander.GetComponent<CommanderInitializer>();
			commanderInitializer.Initialize(new CharacterStats(id, 1));
			commanderInitializer.ShowNewLabel(isNew);
		}

		private void AddItem(GameObject newItem, ExtraResult itemResult)
		{
			GachaResultRelic itemInitializer = newItem.GetComponent<GachaResultRelic>();
			itemInitializer.Setup(itemResult);
		}

		private void ParseResults(ExtraResult[] results)
		{
			foreach (ExtraResult result in results)
			{
				if (result.Type == Const.ProductType.Character)
				{
					ExtraResult.CharacterContents cContents = result.GetContents<ExtraResult.CharacterContents>();
					string type;
					// TryGetValue leaves type null when the id isn't stored yet, which leads to
					// the Add branch below.
					commanderResults.TryGetValue(cContents.CharId, out type);
					if (type != null)
					{
						// An Add entry is never replaced, so a character that came as Add in any
						// result stays marked new; for example, id 7 first as Add and then as
						// Inbox keeps Add.
						if (type.ToUpper() != Const.GetCharacterType.Add.ToString().ToUpper())
						{
							commanderResults[cContents.CharId] = cContents.Type;
						}
					}
					else
					{
						commanderResults.Add(cContents.CharId, cContents.Type);
					}
					// Counted for each result, even when the stored entry stayed as Add.
					if (cContents.Type.ToUpper() == Const.GetCharacterType.Inbox.ToString().ToUpper())
					{
						inboxCommanderCount++;
					}
				}
				else
				{
					// Every non-character result becomes its own item card; souls and gears also
					// add to the inbox counts.
					itemResults.Add(result);
					if (result.Type == Const.ProductType.Soul)
					{
						ExtraResult.SoulContents sContents = result.GetContents<ExtraResult.SoulContents>();
						if (sContents.Type.ToUpper() == Const.GetEquipmentType.Inbox.ToString().ToUpper())
						{
							inboxSoulsCount++;
						}
					}
					else if (result.Type == Const.ProductType.Gear)
					{
						ExtraResult.GearContents gContents = result.GetContents<ExtraResult.GearContents>();
						if (gContents.Type.ToUpper() == Const.GetEquipmentType.Inbox.ToString().ToUpper())
						{
							inboxGearCount++;
						}
					}
				}
			}
		}
	}
}
