/*
 * Scene controller that, when its model is set, starts the home music, shows the subtitle and, if
 * the model has a zone, builds the bracket view. The view prefab is loaded from Resources a short
 * moment later and filled through TournamentView.CreateView. It is then moved onto the layer of
 * tournamentViewParent, reparented under it and fitted to it.
 */
using System.Collections;
using System.Collections.Generic;

using BridaFen.MVP;
using BridaFen.TournamentModule.Model;
using BridaFen.TournamentModule.UI;

using UnityEngine;
using UnityEngine.UI;


public class TournamentBracketSceneController : SceneController<TournamentBracketSceneModel>
{
    [SerializeField]
    private Transform tournamentViewParent;
    [SerializeField]
    private Text subTitle;

#region METHODS

    protected override void SceneController_OnModelChanged()
    {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);
        this.subTitle.text = this.model.SubTitle;
        if(this.model.Zone != null)
        {
            StartCoroutine(this.DrawTournamentBrackets(this.model.Zone));
        }
    }

    private IEnumerator DrawTournamentBrackets(TournamentBracketZone zone)
    {
        // Building starts 0.1 seconds after the model change rather than in the same frame.
        yield return new WaitForSeconds(0.1f);
        GameObject tournamenteViewPrefab = Resources.Load("tournament_view") as GameObject;
        GameObject prefabInstance = Instantiate(tournamenteViewPrefab);
        TournamentView view = prefabInstance.GetComponent<TournamentView>();
        if (view != null)
        {
            // The tree is laid out while the instance is still unparented; the reparenting below
            // then moves it as a whole.
            view.CreateView(zone);
            RectTransform rect = view.transform as RectTransform;

            //reparent to the right place
            BBUtils.ChangeLayerRecursive(prefabInstance, tournamentViewParent.gameObject.layer);
            rect.SetParent(tournamentViewParent);
            rect.anchoredPosition = Vector2.zero;
            rect.localScale = Vector3.one;
            rect.localPosition = Vector3.zero;
            // Zero offsets make the rect fill exactly the area its anchors span inside the new
            // parent.
            rect.offsetMax = rect.offsetMin = new Vector2(0f, 0);
        }
    }
#endregion //METHODS
}
