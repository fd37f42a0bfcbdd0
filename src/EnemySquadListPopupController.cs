/*
 * When the model is set, creates one squad prefab per EnemySquad, initializes it and places it
 * under the vertical layout.
 */
using UnityEngine;
using BridaFen.MVP;

public class EnemySquadListPopupController : PopupController<EnemySquadListPopupModel>
{
    public GameObject squadPrefab;
    public UnityEngine.UI.VerticalLayoutGroup layout;

    protected override void OnModelChanged()
    {
        EnemySquadListPopupModel model = sceneModel;
        foreach (EnemySquad squad in model.EnemySquads) {

            var squadObject = Instantiate(squadPrefab);
            EnemySquadInitializer squadController = squadObject.GetComponent<EnemySquadInitializer>();
            squadController.Initialize(squad);
            squadObject.transform.SetParent(layout.transform);
            // SetParent keeps world scale by default, so the local scale is reset to one
            // afterwards.
            squadObject.transform.localScale = Vector3.one;
        }
    }
}
