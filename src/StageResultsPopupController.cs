/*
 * Plays the stage result popup as a timed sequence. OnModelChanged starts a coroutine that builds
 * every row hidden, then reveals the title, each row in turn and the star changes, and finally the
 * next button. Both Next and the back button close the popup and then run the model's close
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.MVP;
using ThriftMasterData;

public class StageResultsPopupController : PopupController<StageResultPopupModel>
{
    [SerializeField]
    private GameObject title;

    [SerializeField]
    private GameObject starsParent;

    [SerializeField]
    private GameObject[] stars;

    [SerializeField]
    private GameObject nextButton;

    [SerializeField]
    private Transform _layout;

    [SerializeField]
    private GameObject _rewardCellPrefab;

    [SerializeField]
    private GameObject _multiplierCellPrefab;

    private StageResultPopupModel _model;
    /// <summary>
    /// Rows are kept in reveal order: reward rows first, then the star and squad multiplier rows
    /// when their text is not empty.
    /// </summary>
    private List<GameObject> _allCells;
    
    protected override void OnModelChanged()
    {
        _allCells = new List<GameObject>();
        _model = sceneModel;
        StartCoroutine(Init());
    }

    private IEnumerator Init()
    {
        title.SetActive(false);
        starsParent.SetActive(false);
        nextButton.SetActive(false);

        ShowEmptyStars();
        BuildRewardCells();
        BuildMultiplierCell(_model.StarMultiplierText);
        BuildMultiplierCell(_model.SquadMultiplierText);

        yield return new WaitForSeconds(0.5f);

        title.SetActive(true);
        starsParent.SetActive(true);

        // Each row appears 0.5 s after the previous one; with two rows, the star step starts 1.5 s
        // after Init begins.
        foreach (GameObject cell in _allCells)
        {
            cell.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }

        // Indexes the star array with Stars - 1, so Stars must be at least 1 and no larger than
        // the array length.
        stars[_model.Stars - 1].SetActive(false);
        
        yield return new WaitForSeconds(0.75f);

        // Star objects from StarsBefore up to Stars - 1 are turned off 0.3 s apart; e.g. 1 star
        // before and 3 after turns off indices 1 and 2.
        for (int i = _model.StarsBefore; i < _model.Stars; i++)
        {
            stars[i].SetActive(false);
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(1.0f);

        nextButton.SetActive(true);
    }

    private void ShowEmptyStars()
    {
        // Only the first MaxStars objects are activated, so the array must hold at least that
        // many.
        for (int i = 0; i < _model.MaxStars; ++i)
        {
            stars[i].SetActive(true);
        }
        starsParent.SetActive(true);
    }

    private void BuildRewardCells()
    {
        foreach (StageResultPopupModel.StarReward starReward in _model.NewStarRewards)
        {
            GameObject instance = (GameObject)Instantiate(_rewardCellPrefab);
            instance.transform.SetParent(_layout);
            instance.transform.localScale = Vector3.one;
            instance.SetActive(false);

            StageResultPopupCell cell = instance.GetComponent<StageResultPopupCell>();
            cell.Init(starReward.description, starReward.rewardItem);
            _allCells.Add(instance);
        }
    }

    private void BuildMultiplierCell(string description)
    {
        if (!string.IsNullOrEmpty(description))
        {
            GameObject instance = (GameObject)Instantiate(_multiplierCellPrefab);
            instance.transform.SetParent(_layout);
            instance.transform.localScale = Vector3.one;
            instance.SetActive(false);

            StageResultPopupCell cell = instance.GetComponent<StageResultPopupCell>();
            cell.Init(description);
            _allCells.Add(instance);
        }
    }

    public void OnNextClicked()
    {
        Close();
        // The popup is closed before the model's callback runs.
        _model.OnPopupClose();
    }

    public override void OnBackButton()
    {
        OnNextClicked();
    }

    
}
