/*
 * On click, opens a guidance popup built from the template IDs set in the inspector by pushing it
 * onto the MVP stack; RequireComponent keeps a BBButton on the same object.
 */
using UnityEngine;
using BridaFen.MVP;

[RequireComponent(typeof(BBButton))]
public class GuidanceTemplateButton : MonoBehaviour
{
    [SerializeField] private string[] templateIds;

    public void ButtonClicked()
    {
        var guidanceModel = new GuidancePopupModel(templateIds, null);
        MVPStack.Instance.Push(new Popup(guidanceModel, guidanceModel.scene, true), StackBehaviour.None, null);
    }   
}
