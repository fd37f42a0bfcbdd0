/*
 * Shows stage rewards in two taps: a coin panel, then an experience panel. OnNextClicked advances
 * according to state, and the transitions set state to None, so taps made during a 0.3-second
 * animation are ignored. ShowResults checks the done flag every frame and returns once the
 * experience panel has exited.
 */
using UnityEngine;
using System.Collections;

public class StageResultsCutinHandler : MonoBehaviour
{	
	enum State
	{
		None,
		Coins,
		Experience,
	}

	public Animator StateCoins;
	public Animator StateExperience;
	
	public UILabel ButtonTitleLabel;
	public UILabel CoinTitleLabel;
	public UILabel ExperienceTitleLabel;
	
	
	// This bool denotes if user has clicked past the coins and exp
	private bool done = false;
	
	State state;
	
	void Start()
	{
		// ShowResults sets the same state again, so the order of this and that call does not
		// matter.
		state = State.Coins;
	}
		
	public IEnumerator ShowResults(StageEvent.StageResult results)
	{
		// Example: an EarnValue of 120 and an Xp of 40 give "+120 GOLD" and "+40 EXP".
		CoinTitleLabel.text = "+" + results.Gold.EarnValue.ToString() + " GOLD";
		ExperienceTitleLabel.text = "+" + results.Xp + " EXP";
		
		StateCoins.gameObject.SetActive(true);
		StateCoins.CrossFade("Enter", 0);
		state = State.Coins;
		
		// Wait until the cutin is done
		while(done != true)
		{
			yield return 0;
		}
		
		yield return 0;
	}
	
	public void OnNextClicked()
	{		
		switch (state)
		{
		case State.Coins:
			StartCoroutine(HideCoinAndShowExp());
			break;
		case State.Experience:
			StartCoroutine(HideExpAndExit());
			// Set right away so that a second tap cannot start another exit.
			state = State.None;
			break;
		case State.None:
		default:
			break;
		}
	}
	
	IEnumerator HideCoinAndShowExp()
	{
		StateCoins.CrossFade("Exit", 0);
		// Taps during the 0.3-second coin exit fall into the None case, which ignores them.
		state = State.None;
		yield return new WaitForSeconds(0.3f);
		StateCoins.gameObject.SetActive(false);
		StateExperience.gameObject.SetActive(true);
		
		StateExperience.CrossFade("Enter", 0);
		
		ButtonTitleLabel.text = "Close";
		state = State.Experience;
	}
	
	IEnumerator HideExpAndExit()
	{
		StateExperience.CrossFade("Exit", 0);
		
		yield return new WaitForSeconds(0.3f);		
		// Ends the wait loop in ShowResults, which lets the controller close the popup.
		done = true;
	}
}
