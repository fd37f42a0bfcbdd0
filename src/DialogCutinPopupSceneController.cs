/*
 * Drives the cutin popup's view. When the model is set, it subscribes ProcessCutin to the model,
 * wires the choice buttons and the long-press fast-forward, and picks the skip or fast-forward
 * control by whether the first cutin was seen before. It then shows that first cutin. Each cutin
 * pushed by the model updates the portraits, text, choices, skip group and background, and a null
 * cutin starts the closing sequence. Taps advance only when no choice is showing. A choice goes to
 * the model, and the server reply moves on to the next cutin.
 */
using BridaFen.MVP;
using UnityEngine;
using System.Collections;
using ThriftMasterData;
using System;
using UnityEngine.UI;

public class DialogCutinPopupSceneController : PopupController<DialogCutinPopupDataModel>
{
    const string EnterAnimationKey = "enter";
    const string ExitAnimationKey = "exit";

    [SerializeField]
    DialogCharacterComponent leftCharacter;

    [SerializeField]
    DialogCharacterComponent rightCharacter;

    [SerializeField]
    Camera uiCamera;

    [SerializeField]
    Text dialogText;

    [SerializeField]
    DialogCutinChoiceButton[] choiceButtons;

    [SerializeField]
    Animator choiceButtonsAnimator;

    [SerializeField]
    HorizontalLayoutGroup choiceButtonsLayout;

    [SerializeField]
    LongPressButton fastForwardButton;

    [SerializeField]
    BBButton skipButton;

    [SerializeField]
    GameObject skipButtonGroup;

    public PrefabProxy backgroundProxy;

    protected DialogCutinPopupDataModel model;

    /// <summary>
    /// Blocks a second choice from being sent until the server reply callback clears it.
    /// </summary>
    bool choiceMade = false;
    /// <summary>
    /// Set once a null cutin arrives, so later pushes cannot start the close a second time.
    /// </summary>
    bool isClosing = false;
    /// <summary>
    /// Starts true, so taps do nothing until a cutin has been shown. If Cutins is null it never
    /// changes.
    /// </summary>
    bool choiceMoment = true;

    protected override bool IsBackButtonAllowed {
        get { return false; }
    }

    protected override void OnModelChanged()
    {
        model = sceneModel;
        // The subscription is made before the first ProcessCutin, so later cursor moves also reach
        // this view.
        model.RegisterOnProceedSubscriber(ProcessCutin);

        for (int i = 0; i < choiceButtons.Length; i++) {
            // Buttons are given choice numbers starting at 1, not at the array index.
            choiceButtons[i].Init(i + 1, MakeChoice);
        }

        // Holding the button calls OnEmptyTouch after 0.2 s and then every 0.1 s until release.
        // Each call advances one cutin unless a choice is showing.
        fastForwardButton.Init(0.2f, 0.1f, OnEmptyTouch,
            null, null, false);

        dialogText.text = string.Empty;

        if (model != null && model.Cutins != null) {
            // Only the first cutin's played flag is read and set. It decides whether a returning
            // player gets the skip button instead of fast-forward.
            if (model.CurrentCutinPlayed()) {
                skipButton.gameObject.SetActive(true);
                fastForwardButton.gameObject.SetActive(false);
            }
            else {
                skipButton.gameObject.SetActive(false);
                fastForwardButton.gameObject.SetActive(true);
                model.SetCurrentCutinPlayed(true);
            }
            ProcessCutin(model.CurrentCutin);
        }
    }

    protected override void AdjustCameraAndPosition()
    {
        base.AdjustCameraAndPosition();
        // The UI camera's depth is set one above the main camera so it draws after it.
        uiCamera.depth = mainCamera.depth + 1;
    }

    public void SkipForward()
    {
        model.SkipToChoiceOrEnd();
    }

    public void OnEmptyTouch()
    {
        if (!choiceMoment) {
            model.Proceed();
        }
    }

    void ProcessCutin(Cutin cutin)
    {
        if (isClosing) {
            return;
        }

        if (cutin == null) {
            isClosing = true;
            // The coroutine runs on StartupManager's instance, not on this component.
            StartupManager.Instance.StartCoroutine(ClosePopup());
        }
        else {
            choiceMoment = cutin.NumChoices > 0;
            ShowCutin(cutin);
        }
    }

    IEnumerator ClosePopup()
    {
        leftCharacter.Exit();
        rightCharacter.Exit();
        // Both characters get one second for their exit before the end callback and Close run.
        yield return new WaitForSeconds(1f);
        model.OnPopupClose();
        Close();
    }

    void ShowCutin(Cutin cutin)
    {
        Character currentCutinCharacter = model.CurrentCutinCharacter;

        if (currentCutinCharacter == null) {
            leftCharacter.SetActive(false);
            rightCharacter.SetActive(false);
        }
        else {
            // Show
            DialogCharacterComponent showCharacterComponent = GetCharacterComponent(cutin.TemplateType, true);

            // Hide
            DialogCharacterComponent hideCharacterComponent = GetCharacterComponent(cutin.TemplateType, false);

            if (showCharacterComponent != null) {
                // The same character that is only hidden is reactivated. A different character is
                // swapped in and given the cutin's state. The same character that is already
                // visible is left untouched.
                if (showCharacterComponent.CurrentCharacter == currentCutinCharacter && !showCharacterComponent.IsActive) {
                    showCharacterComponent.SetActive(true);
                }
                else if (showCharacterComponent.CurrentCharacter != currentCutinCharacter) {
                    showCharacterComponent.ChangeCharacter(currentCutinCharacter);
                    showCharacterComponent.ChangeState(cutin, currentCutinCharacter);
                }
            }

            if (hideCharacterComponent != null) {
                hideCharacterComponent.SetActive(false);
            }
            else if (showCharacterComponent == null && hideCharacterComponent == null) {
                leftCharacter.SetActive(false);
                rightCharacter.SetActive(false);
            }           
        }

        dialogText.text = model.CurrentCutinDialog;

        if (choiceMoment) {
            ShowChoices(cutin);
        }

        // The skip group is shown only when there is no choice to make and the cutin is marked
        // Skippable.
        skipButtonGroup.SetActive(!choiceMoment && cutin.Skippable);

        if (cutin.CutinBgImageId != null) {
            backgroundProxy.ChangeAsset(AssetPath.GetAssetPath(cutin.CutinBgImageId));
        }
    }

    DialogCharacterComponent GetCharacterComponent(string template, bool getActive)
    {
        // "left" is tested first, so a template containing both words counts as left: the left
        // portrait is shown and the right one hidden.
        if (template.Contains("left")) {
            return getActive ? leftCharacter : rightCharacter;
        }
        else if (template.Contains("right")) {
            return getActive ? rightCharacter : leftCharacter;
        }
        return null;
    }

    void MakeChoice(int choice)
    {
        if (!choiceMade) {
            choiceMade = true;
            // choiceMade is cleared only in the reply callback, so a request with no reply keeps
            // further choices blocked.
            model.MakeDialogChoice(choice, () => {
                HideChoices();
                choiceMade = false;
            });
        }
    }

    void ShowChoices(Cutin cutin)
    {
        for (int i = 0; i < choiceButtons.Length; i++) {
            if (i < cutin.NumChoices) {
                string choiceFieldKey = string.Format("ChoiceText{0}", i + 1);
                // The text is read from the fields ChoiceText1, ChoiceText2 and so on by name. A
                // slot within NumChoices that has empty text keeps its previous active state.
                string choice = BBUtils.GetFieldValue<string>(cutin, choiceFieldKey);

                if (!string.IsNullOrEmpty(choice)) {
                    choiceButtons[i].SetLabel(choice);
                    choiceButtons[i].gameObject.SetActive(true);
                }
            }
            else {
                choiceButtons[i].gameObject.SetActive(false);
            }
        }


        // Spacing is 60 for up to two choices and 10 for three or more.
        choiceButtonsLayout.spacing = cutin.NumChoices <= 2 ? 60 : 10;
        choiceButtonsAnimator.gameObject.SetActive(true);

    }

    void HideChoices()
    {
        choiceButtonsAnimator.gameObject.SetActive(false);
    }

}
