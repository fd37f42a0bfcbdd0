/*
 * Fills the required Text component from master data. The text comes either from a localization
 * key found by template name and this key, or from an object's string member named by
 * propertyName.
 */
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TemplatedText : MonoBehaviour
{
	public string key;

	public string propertyName;

	protected Text label;

	private void Awake()
	{
		this.label = base.gameObject.GetComponent<Text>();
	}

	public void Init(string templateName)
	{
		string templateString = LabelTemplate.GetTemplateString(templateName, this.key);
		if (!string.IsNullOrEmpty(templateString))
		{
			this.label.text = BBLocalization.Get(templateString, null);
		}
	}

	public bool InitWithPropertyName(object obj)
	{
		if (!string.IsNullOrEmpty(this.propertyName))
		{
			string fieldValue = BBUtils.GetFieldValue<string>(obj, this.propertyName);
			if (!string.IsNullOrEmpty(fieldValue))
			{
				this.label.text = BBLocalization.Get(fieldValue, null);
				this.label.enabled = true;
				return true;
			}
		}
		// Returns false when propertyName or the member value is empty, leaving the text and its
		// enabled state unchanged.
		return false;
	}
}
