/*
 * Rotates a list of character ids through two on-screen slots, sliding the outgoing character and
 * its stats panel out while the next one slides into the main position. Awake records the slots'
 * starting local positions, Show loads the first two ids and starts the timer, and Update starts
 * SwapShowcaseCharacters every changeCharacterInterval seconds. After each slide the main and
 * secondary references are exchanged, so "main" names whatever now sits at the main position. The
 * offscreen pair is then snapped back to the secondary position and loaded with the next id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterShowCase : MonoBehaviour
{
	public GameObject mainCharacterContainer;
	public GameObject secondaryCharacterContainer;
	
	public CharacterProxy mainCharacterProxy;
	public CharacterProxy secondaryCharacterProxy;
	
	public CharacterStatPanel mainStatsPanel;
	public CharacterStatPanel secondaryStatsPanel;

	private Vector3 mainCharacterPos;
	private Vector3 secondaryCharacterPos;
	/// <summary>
	/// Offset from the secondary slot to the main slot, and the outgoing main moves by the same
	/// offset again. With main at (0,0,0) and secondary at (800,0,0), distance is (-800,0,0), so
	/// the incoming object goes to 0 and the outgoing one to -800, taking 0.2 s at moveSpeed 4000.
	/// </summary>
	private Vector3 distance;

	private Vector3 mainStatsPanelPos;
	private Vector3 secondaryStatsPanelPos;
	private Vector3 statsPanelDistance;

	private int currentCharacterIndex;
	private int nextCharacterIndex;
	private int[] showcaseList;
	
	/// <summary>
	/// Gates the interval timer. A swap clears it while it animates, so the timer pauses and the 3
	/// s count restarts only after the swap finishes.
	/// </summary>
	private bool update = false;
	private float timeElapsed = 0;
	private float moveSpeed = 4000.0f;
	private float statsPanelMoveSpeed = 3000.0f;
	private float changeCharacterInterval = 3;

	void Awake()
	{
		mainCharacterPos = mainCharacterContainer.transform.localPosition;
		secondaryCharacterPos = secondaryCharacterContainer.transform.localPosition;
		distance = mainCharacterPos - secondaryCharacterPos;

		mainStatsPanelPos = mainStatsPanel.transform.localPosition;
		secondaryStatsPanelPos = secondaryStatsPanel.transform.localPosition;
		statsPanelDistance = mainStatsPanelPos - secondaryStatsPanelPos;
	}
	
	void Update()
	{
		if(update)
		{
			// A single-character list has nothing to rotate, so the timer is switched off.
			if(showcaseList.Length > 1)
			{
				timeElapsed += Time.deltaTime;
				if(timeElapsed >= changeCharacterInterval)
				{
					timeElapsed = 0;
					StartCoroutine(SwapShowcaseCharacters());
				}
			}
			else
				update = false;
		}
	}

	/// <summary>
	/// Restarts from index 0 on each call and does not reset positions, which is Reset's job. An
	/// empty list leaves the proxies and showcaseList as they were, and a one-item list fills only
	/// the main slot without starting rotation.
	/// </summary>
	public void Show(int[] list)
	{
		currentCharacterIndex = 0;
		nextCharacterIndex = currentCharacterIndex+1;
		
		if(list.Length > 0)
		{
			showcaseList = list;
			mainCharacterProxy.CharacterId =  showcaseList[currentCharacterIndex];
			mainStatsPanel.UpdateStats(showcaseList[currentCharacterIndex]);
			if(list.Length > 1)
			{
				secondaryCharacterProxy.CharacterId = showcaseList[nextCharacterIndex];
				secondaryStatsPanel.UpdateStats(showcaseList[nextCharacterIndex]);
				update = true;
			}
		}
	}

	/// <summary>
	/// Puts all four objects back at the positions captured in Awake and leaves the indices and the
	/// timer flag untouched.
	/// </summary>
	public void Reset()
	{
		mainCharacterContainer.transform.localPosition = mainCharacterPos;
		secondaryCharacterContainer.transform.localPosition = secondaryCharacterPos;
		mainStatsPanel.transform.localPosition = mainStatsPanelPos;
		secondaryStatsPanel.transform.localPosition = secondaryStatsPanelPos;
	}
	
	IEnumerator SwapShowcaseCharacters()
	{
		update = false;
		if(showcaseList.Length < 1) yield break;
		// main character container and stats panel
		if(nextCharacterIndex < showcaseList.Length)
		{
			StartCoroutine(MoveObjectTo(secondaryCharacterContainer, mainCharacterPos, moveSpeed));
			StartCoroutine(MoveObjectTo(secondaryStatsPanel.gameObject, mainStatsPanelPos, statsPanelMoveSpeed));
		}
		if(currentCharacterIndex < showcaseList.Length)
		{
			Coroutine mainStatsPanelMove = StartCoroutine(MoveObjectTo(mainStatsPanel.gameObject, mainStatsPanelPos + statsPanelDistance, statsPanelMoveSpeed));
			// Waits for the main character and its stats panel; the incoming moves run at their own
			// speeds and may still be moving when the swap happens.
			yield return StartCoroutine(MoveObjectTo(mainCharacterContainer, mainCharacterPos + distance, moveSpeed));
			yield return mainStatsPanelMove;
		}
		
		// swap container and proxy
		GameObject container = mainCharacterContainer;
		// Swapping references rather than moving objects keeps "main" meaning the pair now in the
		// main slot for the next swap.
		mainCharacterContainer = secondaryCharacterContainer;
		secondaryCharacterContainer = container;
		
		CharacterProxy tempProxy = mainCharacterProxy;
		mainCharacterProxy = secondaryCharacterProxy;
		secondaryCharacterProxy = tempProxy;
		CharacterStatPanel tempPanel = mainStatsPanel;
		mainStatsPanel = secondaryStatsPanel;
		secondaryStatsPanel = tempPanel;
		
		// update index tracker
		currentCharacterIndex = nextCharacterIndex;
		// Indices wrap to 0 at the end of the list. With three ids, current 2 gives next 3, which
		// wraps to 0, so the rotation runs 0, 1, 2, 0.
		if(currentCharacterIndex >= showcaseList.Length)
		{
			currentCharacterIndex = 0;
		}
		nextCharacterIndex = currentCharacterIndex+1;
		if(nextCharacterIndex >= showcaseList.Length)
		{
			nextCharacterIndex = 0;
		}
		
		// update container and proxy load character
		secondaryCharacterProxy.CharacterId = showcaseList[nextCharacterIndex];
		// The old main container sits offscreen at mainCharacterPos + distance, so it is snapped
		// back to the secondary slot before taking the next character.
		secondaryCharacterContainer.transform.localPosition = secondaryCharacterPos;
		secondaryStatsPanel.transform.localPosition = secondaryStatsPanelPos;
		secondaryStatsPanel.UpdateStats(showcaseList[nextCharacterIndex]);
		
		update = true;
	}
	/// <summary>
	/// Steps obj's local position toward target at speed units per second, one step per frame.
	/// MoveTowards returns the target exactly once the remaining gap fits in one step, so the loop
	/// ends.
	/// </summary>
	IEnumerator MoveObjectTo(GameObject obj, Vector3 target, float speed)
	{
		while(obj.transform.localPosition != target)
		{
			obj.transform.localPosition = Vector3.MoveTowards(obj.transform.localPosition, target, speed * Time.deltaTime);
			yield return null;
		}
	}

}
