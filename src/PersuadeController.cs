/*
 * Runs the persuade step after a stage. Start shows the stage name and creates one cell per result
 * character, in the same order as Result.Characters. The first click starts one ShowHostility
 * coroutine per character. Each waits for the scene fade-in, plays its cell's progress and
 * collects any new-character result, and the coroutine for the last character shows the
 * new-character cut-in and turns Next on. After that the same click goes to the stage list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;

public class PersuadeController : BBSceneController<PersuadeSceneModel>
{
    public UILabel stageName;
    public GameObject capturedContainer;
    public GameObject capturePrefab;
    public int yoffset;

    public BBUIButton nextButton;
    public UILabel buttonLabel;

    private bool transitionComplete;
    private bool persuadeComplete;
    public float hostilityDurationSeconds = 1f;
    private List<AddCharacterResponse> addCharacterResults = new List<AddCharacterResponse>();

    private List<GameObject> capturedObjects = new List<GameObject>();

    private PersuadeSceneModel completeSceneModel;

    private void Start()
    {
        LastStageCompleted lastCompletedModel = ModelManager.Instance.Get<LastStageCompleted>();
        int stageId = 1;
        // Falls back to stage 1 when there is no last-stage model or its id is 0 or less.
        if (lastCompletedModel != null && lastCompletedModel.Id > 0)
        {
            stageId = lastCompletedModel.Id;
        }

        MasterData masterData = ModelManager.Instance.Get<MasterData>();
        Stage stage = masterData.Stage[stageId];
        stageName.text = stage.Name;

        completeSceneModel = sceneModel as PersuadeSceneModel;

        foreach (CompleteResponse.Character character in completeSceneModel.Result.Characters)
        {
            GameObject newlycaptured = Instantiate(capturePrefab) as GameObject;
            newlycaptured.transform.parent = capturedContainer.transform;
            newlycaptured.transform.localScale = Vector3.one;
            newlycaptured.transform.localPosition = Vector3.zero;
            PersuadeCell cell = newlycaptured.GetComponent<PersuadeCell>();
            cell.SetupCell(character);
            // Kept in the same order as Result.Characters, because OnPersuadeClick pairs them by
            // index.
            capturedObjects.Add(newlycaptured);
        }
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.ZoneResult);
    }

    public void OnPersuadeClick()
    {
        if (!persuadeComplete)
        {
            // Disabled while the coroutines run, so the button is off until the last one turns it
            // back on.
            nextButton.enabled = false;

            for (int i = 0; i < completeSceneModel.Result.Characters.Length; i++)
            {
                CompleteResponse.Character character = completeSceneModel.Result.Characters[i];
                StartCoroutine(ShowHostility(
                    capturedObjects[i],
                    character.Success,
                    character.ProgressAfter,
                    character.AddCharacterResult,
                    i == completeSceneModel.Result.Characters.Length - 1
                    ));
            }
        }
        else
        {
            StageCompleteRedirect.GotoStageListScene();
        }
    }

    public override void OnEndTransitionIn()
    {
        // Set before the base call; it releases the coroutines waiting for the fade-in.
        transitionComplete = true;
        base.OnEndTransitionIn();
    }

    private IEnumerator ShowHostility(GameObject captured, bool isCaptured, int progressAfter, AddCharacterResponse addCharacterResult, bool isLast)
    {
        var cell = captured.GetComponent<PersuadeCell>();
        // progressAfter is a percent, so 75 becomes 0.75. Values outside 0 to 1 are only logged;
        // endHostility is not used for anything else.
        float endHostility = (float)progressAfter / 100f;

        // Wait for fade in
        while (!transitionComplete)
        {
            yield return 0;
        }

        if (endHostility > 1f || endHostility < 0f)
        {
            Trace.TraceError("endHostility:" + endHostility);
        }
        // Waits for this cell's progress animation to finish before collecting its result.
        yield return StartCoroutine(cell.UpdateProgress());
        if (addCharacterResult != null)
        {
            addCharacterResults.Add(addCharacterResult);
        }
        if (isLast)
        {
            if (addCharacterResults.Count > 0)
            {
                yield return StartCoroutine(EventCutinManager.ShowNewCharacterCutin(addCharacterResults.ToArray()));
            }

            buttonLabel.text = Localization.instance.Get("btn_next");
            persuadeComplete = true;
            nextButton.enabled = true;
        }
    }
}
