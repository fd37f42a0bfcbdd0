/*
 * Drives one choice button in a dialog cut-in. Its label and click action are set from outside.
 * Show and Hide cross-fade to animator states whose names include the number of choices on screen.
 */
using System;
using UnityEngine;

public class DialogCutinChoiceButtonController : MonoBehaviour
{
	public UIButton 	button;
	public UILabel		label;

	private Action 	onClick;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnClick()
	{
		// A click before SetOnClick has been called does nothing.
		if(onClick != null) onClick();
	}

	public void SetText(string text)
	{
		label.text = text;
	}

	public void SetOnClick(Action action)
	{
		onClick = action;
	}

	public void Show(int numOfChoices, string text)
	{
		if(text != null)
		{
			SetText(text);
		}
		else
		{
			SetText(string.Empty);
		}	

		Animator animator = gameObject.GetComponent<Animator>();
		// The state name depends on the choice count; for example, 3 gives enter_3_choice. The
		// Animator needs a state for every count that is used.
		string animationName = "enter_" + numOfChoices + "_choice";
		animator.CrossFade(animationName, 0.0f);
	}

	public void Hide(int numOfChoices)
	{
		Animator animator = gameObject.GetComponent<Animator>();
		// Uses the same naming as Show; for example, two choices give exit_2_choice.
		string animationName = "exit_" + numOfChoices + "_choice";
		animator.CrossFade(animationName, 0.0f);
	}
}
