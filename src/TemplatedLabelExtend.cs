/*
 * Label template that reads the string member named by propertyName from obj, uses it as a
 * localization key for the label text and enables the label. It returns false and leaves the label
 * alone when the name or value is empty.
 */
#pragma warning disable 0414 // private field assigned but not used.
using UnityEngine;

public class TemplatedLabelExtend : TemplatedLabel {
	public string propertyName;

	public override bool InitWithPropertyName(object obj)
	{
		if(!string.IsNullOrEmpty(propertyName)){
			string value = BBUtils.GetFieldValue<string>(obj, propertyName);
			if(!string.IsNullOrEmpty(value)){
				label.text = Localization.instance.Get(value);
				label.enabled = true;
				return true;
			}
		}
		return false;
	}
}
