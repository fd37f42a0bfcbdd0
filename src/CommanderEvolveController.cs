/*
 * Runs the evolve/absolve panel for the model's current character. Init stores two click
 * callbacks, subscribes UpdateUI to character changes and draws once. UpdateUI then picks one of
 * four states: egg evolve, normal evolve, absolve only, or hidden. It sets the button label, soul
 * stats and preview to match. SetEvolveCamera moves the camera lock, camera position, preview and
 * arrow together, so these four never get out of step. The click handler prefers evolve over
 * absolve when both are possible.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommanderEvolveController : MonoBehaviour 
{
	[SerializeField] private EquipmentStatsInitializer soulStatsInitializer;
	[SerializeField] private GameObject evolveArrow;
	[SerializeField] private BBButton evolveAbsolveButton;
	[SerializeField] private Text buttonLabel;
	
	[SerializeField] private CharacterProxy characterEvolvedProxy;
	[SerializeField] private ZoomComponent zoom;
	[SerializeField] private GameObject commanderEggContainer;
	[SerializeField] private Camera charCam;
	[SerializeField] private Vector3 charCamP1;
	[SerializeField] private Vector3 charCamP2;

	private event System.Action absolveAction;
	private event System.Action evolveAction;

	private CommanderDetailModel _model;

	public void Init(CommanderDetailModel model, System.Action absolveAction, System.Action evolveAction)
	{
		this._model = model;
		this.absolveAction = absolveAction;
		this.evolveAction = evolveAction;
		
		_model.AddCharacterChangeSubscriber(UpdateUI);
		UpdateUI();
	}

	/// <summary>
	/// The evolve check sits inside the absolve check, so a character that can evolve but cannot
	/// absolve ends up in the hidden state. The final block hides the button and stats after any
	/// branch when interactive components are off.
	/// </summary>
	private void UpdateUI()
	{
		// Reset first so that only the egg branch can show the container again.
		commanderEggContainer.SetActive(false);
		if(_model.CurrentCharacterCanAbsolve)
		{
			int soulId = _model.CurrentCharacter.Character.EvolveSoulId;
			SoulStats soulStats = new SoulStats(soulId);
			soulStatsInitializer.Initialize(soulStats);
			if(_model.CurrentCharacterCanEvolve)
			{
				SetEvolveCamera(_model.ShowInteractiveComponents);
				if(_model.CurrentCharacter.IsCommanderEgg)
				{
					buttonLabel.text = BBLocalization.Get("btn_commander_evolve");
					characterEvolvedProxy.Empty();
					commanderEggContainer.SetActive(_model.ShowInteractiveComponents);
				}
				else 
				{
					buttonLabel.text = BBLocalization.Get("btn_evolve");
					// The preview shows the character this one evolves into.
					characterEvolvedProxy.CharacterId = _model.CurrentCharacter.EvolvesInto;
				}

			}
			else 
			{
				buttonLabel.text = BBLocalization.Get("btn_absolve");
				SetEvolveCamera(false);
				characterEvolvedProxy.Empty();
			}

			evolveAbsolveButton.gameObject.SetActive(true);
			soulStatsInitializer.gameObject.SetActive(true);
		}
		else
		{
			SetEvolveCamera(false);
			soulStatsInitializer.gameObject.SetActive(false);
			evolveAbsolveButton.gameObject.SetActive(false);
			characterEvolvedProxy.Empty();
		}

		if(!_model.ShowInteractiveComponents)
		{
			soulStatsInitializer.gameObject.SetActive(false);
			evolveAbsolveButton.gameObject.SetActive(false);
		}
	}
		
	/// <summary>
	/// Nothing happens when CheckCurrentCharacterInCombat returns true. Evolve is tried before
	/// absolve, and a null callback falls through to the next check.
	/// </summary>
	public void OnAbsolveEvolveClick()
	{
		if(!_model.CheckCurrentCharacterInCombat())
		{
			if(_model.CurrentCharacterCanEvolve && evolveAction != null)
			{
				evolveAction();
			}
			else if(_model.CurrentCharacterCanAbsolve && absolveAction != null)
			{
				absolveAction();
			}
		}
	}

	/// <summary>
	/// True locks the zoom camera size, moves charCam to charCamP2 and shows the preview and arrow.
	/// False unlocks the size, returns charCam to charCamP1 and hides the preview and arrow.
	/// </summary>
	private void SetEvolveCamera(bool flag)
	{
		if(flag)
		{
			zoom.LockCameraSize();
		}
		else 
		{
			zoom.UnLockCameraSize();
		}
		charCam.transform.localPosition = flag ? charCamP2 : charCamP1;
		characterEvolvedProxy.gameObject.SetActive(flag);
		evolveArrow.SetActive(flag);
	}

}
