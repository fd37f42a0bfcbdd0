/*
 * Shows a series of guidance templates in one popup. When the model arrives, it subscribes
 * SetLayout to the model's next-page callback, creates one layout under the content parent, and
 * shows the current template.
 */
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class GuidancePopupController : PopupController<GuidancePopupModel>
{
    [SerializeField]
    private TemplatedText title;

    [SerializeField]
    private GameObject layoutPrefab;

    [SerializeField]
    private GameObject contentParent;

    protected GuidancePopupModel model;

    private BaseLayoutHandler layoutHandler;

    protected override void OnModelChanged()
    {
        this.model = sceneModel;
        this.model.SubscribeToOnNext(SetLayout);
        LoadLayout();
        SetLayout();
    }

    private void LoadLayout()
    {
        var layout = Instantiate(layoutPrefab);
        layoutHandler = layout.GetComponent<BaseLayoutHandler>();
        layout.transform.SetParent(contentParent.transform);
        layout.transform.localScale = Vector3.one;
    }
        
    private void SetLayout()
    {
        title.Init(model.TemplateId);
        if (layoutHandler != null)
        {
            layoutHandler.Template = model.TemplateId;
        }
    }

    public override void Close()
    {
        // True means the model moved on and already called SetLayout, so the popup stays open;
        // false means no template is left.
        var close = this.model.ShowNextGuidance();
        if (!close)
        {
            base.Close();
        }
    }
}
