/*
 * Shows one character's persuasion result. SetupCell loads the character's info and image and sets
 * the slider to the progress before the attempt. UpdateProgress, which needs SetupCell to run
 * first, animates the slider to the progress after and shows the success or failure text. The
 * slider's change event keeps the percentage label in step during the animation.
 */
using UnityEngine;
using System.Collections;
using ThriftMasterData;
using BridaFen.Supernova.Client;
using BridaFen.UIStack;

public class PersuadeCell : MonoBehaviour 
{
	public TextureProxy textureProxy;
	public CharacterInfoInitializer infoInitializer;
	public SliderWrapper sliderWrapper;
	public UnityEngine.UI.Text percentageText;
	public float progressUpdateDuration = 1f;
	public GameObject successText;
	public GameObject failedText;

	private int updatedCapturePercentage;
	private CompleteResponse.Character resultCharacter;

	public void SetupCell(CompleteResponse.Character character) {
		this.resultCharacter = character;
		var stats = new CharacterStats (character.CharacterId, 1);

		var startPercentage = 100 - character.Hostility;
		// The target progress is kept here; UpdateProgress reads ProgressAfter from the stored
		// character.
		updatedCapturePercentage = character.ProgressAfter;

		infoInitializer.Initialize (stats, 0, 0, 0, 0);
		textureProxy.ChangeAsset (AssetPath.GetProductAssetPath (Const.ProductType.Character, character.CharacterId));
		
		// The handler updates the label each time the slider value changes while it animates.
		sliderWrapper.OnValueChange += OnValueChanged;
		// The slider spans 0 to 100, so progress values are shown directly as percentages.
		sliderWrapper.SetValues (0, 100, character.ProgressBefore);
		percentageText.text = string.Format("{0}%", character.ProgressBefore);
	}

	public IEnumerator UpdateProgress() {
		var success = resultCharacter.Success;
		yield return StartCoroutine (sliderWrapper.AnimateValueChange (resultCharacter.ProgressAfter, progressUpdateDuration));
		successText.SetActive (success);
		failedText.SetActive (!success);
		if(!success) {
			// A failed attempt adds the persuade_fail condition to the tutorial controller.
			TutorialController.Instance.AddCondition("persuade_fail");
		}
		// Waits one more second after the result is shown before a caller that yields on this
		// coroutine resumes.
		yield return new WaitForSeconds(1f);
	}

	public AddCharacterResponse GetSuccessPersuadeResult() {
		return resultCharacter.AddCharacterResult;
	}

	private void OnValueChanged (float min, float max, float current) {
		// The cast truncates, so a slider value of 42.9 shows 42%.
		percentageText.text = string.Format("{0}%", (int)current);
	}
}
