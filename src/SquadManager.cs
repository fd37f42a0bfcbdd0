/*
 * Static helpers for editing squad decks and moving between the squad scene and character
 * selection. ChangeDeckCharacter puts a character in the selected deck slot, swapping with its
 * existing slot if it is already in any deck; Swap moves ids and cooldowns together. The Assign
 * methods show a commander popup whose confirm action either applies the change and returns to the
 * squad or PvP scene, or pushes the squad scene in roster flow. RemoveCommanderFromResearch posts
 * to the server on the singleton instance.
 */
#pragma warning disable 0214
using UnityEngine;
using System;

using BridaFen.SceneTransitionManager;

using BridaFen.Supernova.Client;

using ThriftMasterData;
using CharacterSkill = ThriftMasterData.Character.Skill;
using BBReponse = BridaFen.Supernova.Client.SupernovaResponseData<SyncResponse>;
using System.Linq;

public class SquadManager : Singleton<SquadManager> {

	public static void ChangeDeckCharacter(SelectionInfo info, CharacterStats newCharacter)
	{
		var decks = info.Decks;
		int otherDeckIndex = -1;
		int otherSlotIndex = -1;
		
		// A null character gives id 0, which clears the selected slot.
		int id = 0;
		if(newCharacter!=null){
			id = newCharacter.Id;
		}
		
		if (id > 0)
		{
			// The break leaves only the inner loop, so if the id appears in several decks the last
			// deck searched wins.
			for (int i = 0; i < decks.Length; i++) {
				int[] characterIds = decks[i].CharacterIds;
				for (int j = 0; j < characterIds.Length; j++)
				{
					if (characterIds[j] == id)
					{
						otherDeckIndex = i;
						otherSlotIndex = j;
						break;
					}
				}
			}
		}

		if (otherDeckIndex >= 0)
		{
			// A character already in a deck trades places with the selected slot. For example,
			// with deck 0 slot 2 selected and the character in deck 1 slot 0, the two slots swap
			// ids and cooldowns.
			Swap(decks[info.SelectedDeckIndex], info.SelectedSlotIndex, decks[otherDeckIndex], otherSlotIndex);
		}
		else
		{
			Gamer.Deck currentDeck = decks[info.SelectedDeckIndex];
			currentDeck.CharacterIds[info.SelectedSlotIndex] = id;
			if (currentDeck.Cooldowns != null)
			{
				// A newly placed character starts at its SkillSpeed cooldown, and an emptied slot
				// gets -1.
				if (id > 0)
				{
					currentDeck.Cooldowns[info.SelectedSlotIndex] = newCharacter.Character.SkillSpeed;
				}
				else
				{
					currentDeck.Cooldowns[info.SelectedSlotIndex] = -1;
				}
			}
		}
	}
	
	public static void Swap(Gamer.Deck deck1, int index1, Gamer.Deck deck2, int index2)
	{
		int id = deck1.CharacterIds[index1];
		deck1.CharacterIds[index1] = deck2.CharacterIds[index2];
		deck2.CharacterIds[index2] = id;
		
		// Cooldowns are swapped only when both decks have cooldown arrays; otherwise only the ids
		// move.
		if (deck1.Cooldowns != null && deck2.Cooldowns != null)
		{
			int cooldown = deck1.Cooldowns[index1];
			deck1.Cooldowns[index1] = deck2.Cooldowns[index2];
			deck2.Cooldowns[index2] = cooldown;
		}
	}
	
	public static void GoBackToSquadScene(SelectionInfo selectionInfo)
	{
		SceneRegistry.Scene returnScene = SceneRegistry.Scene.SquadScene;
		// PvP decks return to the PvP match scene on the replace path, while the pop path always
		// targets SquadScene.
		if (selectionInfo.IsPvpDeck) returnScene = SceneRegistry.Scene.PvpMatchScene;
		
		// if the scene that calls this is not from the squadscene, go back with push blend
		if (selectionInfo.ShowBack)
		{
			SceneTransitionManager.PopToScene(SceneRegistry.Scene.SquadScene, SquadSceneModel.UpdatedSquadModel (selectionInfo));
		}
		else
		{
			// if its from the squadscene, ensure squad scene is at the bottom of the stack and replace squad scene with push blend
			SceneTransitionManager.ClearHistory();
			SceneTransitionManager.ReplaceScene(returnScene, SquadSceneModel.UpdatedSquadModel(selectionInfo));
		}
	}
	
	public static int GetFirstEmptySlotInDeck(Gamer.Deck deck)
	{
		for (int i = 0; i < deck.CharacterIds.Length; i++) {
			// Ids of 0 or less count as empty, so [12, 0, 5] returns 1.
			if (deck.CharacterIds[i] <= 0)
			{
				return i;
			}
		} 

		return -1;	//no empty slot found
	}
	
	public static void AssignCharacterFromDeck(CharacterStats characterStats, SelectionInfo info)
	{
		CommanderPopupModel popup = new CommanderPopupModel(characterStats,
			delegate() {
				ChangeDeckCharacter(info, characterStats);
				GoBackToSquadScene(info);
			}, info);
		
		PopupManager.Show(popup);
	}
	
	public static void AssignCharacterFromRoster(CharacterStats characterStats, SelectionInfo info)
	{	
		CommanderPopupModel popup = new CommanderPopupModel(characterStats, 
			delegate()
			{
				// The chosen id is stored on info before the squad scene is pushed with it.
				info.SelectedCharacterId = characterStats.Id;
				SceneTransitionManager.PushScene(SceneRegistry.Scene.SquadScene, SquadSceneModel.RoasterFlowModel(info));
			}, info);
		
		PopupManager.Show(popup);
	}
	
	
	public static void RemoveCommanderFromResearch(int researchId, Action callback)
	{
		// A static method cannot start coroutines, so the request runs on the SquadManager
		// singleton. The doubled braces escape string.Format, so research 42 posts
		// {"research_id":42}, and callback runs from the response delegate.
		Singleton<SquadManager>.Instance.StartCoroutine(BBRequest.Post<BBReponse>("/research/remove", 
		                                    string.Format("{{\"research_id\":{0}}}", researchId),
		                                    delegate(BBReponse response) { callback(); }));
	}
}
