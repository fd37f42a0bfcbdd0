/*
 * Runs the head-to-head match panel, which switches between an active mode where the player types
 * an opponent tag and a passive mode that shows the player's own tag. The chosen mode and the last
 * searched tag are kept in PlayerPrefs. Initialize must run first to load the saved mode and store
 * the model; Show then draws that mode, and GetOpponent returns a trimmed tag only in active mode.
 */
using BridaFen.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PvpMatchH2hController : MonoBehaviour
{
	private const string lastStateIsActivePPKey = "h2hLastStateIsActivePP";

	private const string lastSearchGamerTagPPKey = "h2hLastSearchGamerTagPP";

	private PvpMatchSceneModel model;

	[SerializeField]
	private GameObject activeModeUI;

	[SerializeField]
	private GameObject passiveModeUI;

	[SerializeField]
	private InputField activeModeGamerTag;

	[SerializeField]
	private Text passiveModeGamerTag;

	[SerializeField]
	private PvpFightButton fightButton1;

	[SerializeField]
	private PvpFightButton fightButton2;

	private bool isActiveMode;

	public void Initialize(PvpMatchSceneModel model)
	{
		this.model = model;
		// Active mode is the default when nothing has been saved.
		isActiveMode = PlayerPrefs.GetInt(lastStateIsActivePPKey, 1) > 0;
		activeModeGamerTag.onValueChange.AddListener(OnActiveModeGamerTagChanged);
	}

	public void Show()
	{
		UpdateH2hMatchUI(isActiveMode);
	}

	public void UpdateH2hMatchUI(bool isActiveMode)
	{
		this.isActiveMode = isActiveMode;
		// Every mode switch is saved straight away, including the one Show triggers.
		PlayerPrefs.SetInt(lastStateIsActivePPKey, (!isActiveMode) ? 0 : 1);
		activeModeUI.SetActive(isActiveMode);
		passiveModeUI.SetActive(!isActiveMode);
		if (isActiveMode)
		{
			UpdateH2hActiveModeUI();
		}
		else
		{
			UpdateH2hPassiveModeUI();
		}
	}

	private void UpdateH2hActiveModeUI()
	{
		// Only an empty field is refilled from the saved tag, so text the player typed survives a
		// mode switch.
		if (activeModeGamerTag.text.Length == 0)
		{
			activeModeGamerTag.text = PlayerPrefs.GetString(lastSearchGamerTagPPKey);
		}
		SetFightButtonsInteractable(IsActiveModeGamerTagValid(activeModeGamerTag.text));
	}

	private void UpdateH2hPassiveModeUI()
	{
		passiveModeGamerTag.text = SuperNovaModelManager.Instance.Get<Gamer>().GamerTag;
		SetFightButtonsInteractable(true);
	}

	public string GetOpponent()
	{
		string result = null;
		if (isActiveMode)
		{
			// The trimmed tag is saved here so it can refill the field the next time it is empty.
			result = activeModeGamerTag.text.Trim();
			PlayerPrefs.SetString(lastSearchGamerTagPPKey, result);
		}
		return result;
	}

	public void OnH2hSetActiveMode()
	{
		UpdateH2hMatchUI(true);
	}

	public void OnH2hSetPassiveMode()
	{
		UpdateH2hMatchUI(false);
	}

	public void OnActiveModeGamerTagChanged(string text)
	{
		if (isActiveMode)
		{
			SetFightButtonsInteractable(IsActiveModeGamerTagValid(text));
		}
	}

	private bool IsActiveModeGamerTagValid(string text)
	{
		// Example: "ab#1" passes, while "abc" or "abcd" without a '#' fails.
		return text.Length > 3 && text.Contains("#");
	}

	private void SetFightButtonsInteractable(bool interactable)
	{
		// The second button also requires the squad cooldown to be allowed; in passive mode that
		// is its only condition.
		bool canCooldown = model.squadModel.CanCooldown();
		fightButton1.SetInteractable(interactable);
		fightButton2.SetInteractable(interactable && canCooldown);
	}
}
