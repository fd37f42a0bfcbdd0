/*
 * Fills a label from a template. Init looks up the string for the template name and this key,
 * passes it through Localization as a key, and enables the label. An empty or missing string
 * leaves the label untouched. InitWithPropertyName returns false here.
 */
using UnityEngine;

using ThriftMasterData;

[RequireComponent(typeof(UILabel))]
public class TemplatedLabel : MonoBehaviour {
    public string key;
    protected UILabel label;

    void Awake() {
        label = gameObject.GetComponent<UILabel>();
    }

    public void Init(string templateName) {
        var text = LabelTemplate.GetTemplateString(templateName, key);
        if (!string.IsNullOrEmpty(text)) {
            label.text = Localization.instance.Get(text);
            label.enabled = true;
        }        
    }

    public virtual bool InitWithPropertyName(object obj) {
        return false;
    }
}
