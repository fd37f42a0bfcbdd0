/*
 * Shows the tutorial gacha results. When the model arrives, input is blocked, an overlay is shown
 * and one commander cell per character id is added to the layout. A coroutine then plays the gacha
 * cut-in for the same ids, and only after it ends does it reveal the next button, re-enable
 * raycasts and hide the overlay. The next button replaces this scene with the stage scene. Each
 * cell's stats come from the player's owned characters, then from character storage, and otherwise
 * from a fresh record.
 */
using BridaFen.Common;
using BridaFen.MVP;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialGachaResultsSceneController : SceneController<TutorialGachaResultsModel>
{
	#region Included fields

	public VerticalLayoutGroup layout;
	public GameObject commanderPrefab;
	public GameObject itemPrefab;
	public GameObject nextButton;
	public GameObject overlay;

	#endregion

	#region Implemented methods

	/// <summary>
	/// Input stays blocked from here until ShowResults finishes, so the next button can't be
	/// pressed during the cut-in.
	/// </summary>
	protected override void SceneController_OnModelChanged()
	{
		BBUtils.SetRaycastEnabled(gameObject, false);
		overlay.SetActive(true);

		foreach (int charID in this.model.CharacterIds)
		{
			GameObject newCommander = Instantiate(commanderPrefab);
			newCommander.transform.SetParent(layout.transform);
			// By default SetParent keeps world scale, which can change local scale; resetting it
			// to one gives each cell its prefab size in the layout.
			newCommander.transform.localScale = Vector3.one;

			AddCommander(newCommander, charID, Const.GetCharacterType.Add.ToString());
		}

		StartCoroutine(ShowResults());
	}

	#endregion

	#region Custom Methods

	public void OnNextClick()
	{
		MVPStack.Instance.Push(new Scene(SceneName.StageScene, null), StackBehaviour.Replace);
	}

	IEnumerator ShowResults()
	{
		var extraResults = this.ExtraResultsFromModel();
		yield return StartCoroutine(EventCutinManager.ShowGachaCutin(extraResults));

		nextButton.SetActive(true);
		BBUtils.SetRaycastEnabled(gameObject, true);
		overlay.SetActive(false);
	}

	ExtraResult[] ExtraResultsFromModel()
	{
		// Builds one entry per character id, in the same order as the cells, each marked as a
		// single add of that character.
		ExtraResult[] results = new ExtraResult[model.CharacterIds.Count];

		for (int i = 0; i < model.CharacterIds.Count; i++)
		{
			ExtraResult.CharacterContents ex = new ExtraResult.CharacterContents();
			ex.Type = "add";
			ex.CharId = model.CharacterIds[i];
			ex.Value = 1;

			results[i] = new ExtraResult();
			results[i].type = 1;
			results[i].Contents = ex;
		}

		return results;
	}

	void AddCommander(GameObject newCommander, int id, string type)
	{
		GachaResultCommanderInitializer gachaResultCommander = newCommander.GetComponent<GachaResultCommanderInitializer>();
		CharacterStats charStats = null;
		Dictionary<string, Gamer.Character> gamerCharacters = SuperNovaModelManager.Instance.Get<Gamer>().Characters;
		Dictionary<string, Gamer.Character> gamerCharacterStorage = SuperNovaModelManager.Instance.Get<GamerCharacterStorage>().Characters;

		if (gamerCharacters.ContainsKey(id.ToString()))
		{
			charStats = new CharacterStats(gamerCharacters[id.ToString()]);
		}
		else if (gamerCharacterStorage.ContainsKey(id.ToString()))
		{
			charStats = new CharacterStats(gamerCharacterStorage[id.ToString()]);
		}
		else 
		{
			charStats = new CharacterStats(id, 1, 0);
		}

		string charType = string.Empty;

		if (Const.GetCharacterTypeMethods.IsStringNewGetCharacterType(type))
		{
			charType = BBLocalization.Get("ui_new");
		}
		else if (Const.GetCharacterTypeMethods.IsStringAscensionGetCharacterType(type))
		{
			if (charStats.Ascension > charStats.Character.MaxAsc || charStats.IsAbsolved)
			{
				charType = BBLocalization.Get("ui_asc_up");
			}
			else 
			{
				charType = BBLocalization.Get("ui_max_lvl_up");
			}
		}

		gachaResultCommander.SetupCell(charStats, charType);
	}

	#endregion
}
