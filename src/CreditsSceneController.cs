/*
 * Shows a single credits block in a reusable grid and, after a three-second pause, scrolls it by a
 * fixed step each frame. Start clones the credits object into a template, sizes the grid cells
 * from a label, hands itself to the grid as its model and reloads it. GetItems then returns a
 * fresh, active copy of that template.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;

public class CreditsSceneController : BBSceneControllerBase, IReusableGridModel
{
    private bool scrolling = false;
    private GameObject templatedCredits;

    public ReusableGrid reusableGrid;
    public UIScrollView scrollview;
    public GameObject credits;

    private string templateId = "credits";

    #region IReusableGridModel
    public int ItemCount { get { return 1; } }
    public int NumOfLines { get { return 5; } }
    public int NumOfAdditionalLinesToBalance { get { return 1; } }

    public void RemoveItem(GameObject go) { UnityEngine.Object.DestroyObject(go); }

	/// <summary>
	/// Ignores its arguments and yields exactly one new copy, matching ItemCount of 1.
	/// </summary>
	public IEnumerable<GameObject> GetItems(string sortMode, int index, int count)
    {
        GameObject go = (GameObject)GameObject.Instantiate(templatedCredits);
        go.SetActive(true);
        yield return go;
    }
    #endregion

    private void Start()
    {
        templatedCredits = (GameObject)GameObject.Instantiate(credits);
        templatedCredits.transform.parent = scrollview.transform;
        SetLayout();

        // The measurement happens while the template is still active; it is hidden only
        // afterwards.
        reusableGrid.GetComponent<UIGrid>().cellHeight = scrollview.GetComponentInChildren<UILabel>().height * 2f;
        reusableGrid.GetComponent<UIGrid>().cellWidth = scrollview.GetComponentInChildren<UILabel>().width * 2f;

        templatedCredits.SetActive(false);
        reusableGrid.Model = this;
        reusableGrid.ReloadItems();
        StartCoroutine(EnableScrolling());
    }

    private void SetLayout()
    {
        BaseLayoutHandler layoutHandler = GetComponent<BaseLayoutHandler>();
        layoutHandler.Template = templateId;
    }

    private void Update()
    {
        if (scrolling)
        {
            // The step is applied per frame and is not scaled by Time.deltaTime.
            scrollview.Scroll(-0.01f);
        }
    }

    private IEnumerator EnableScrolling()
    {
        yield return new WaitForSeconds(3.0f);
        scrolling = true;
    }


}
