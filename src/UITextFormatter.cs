using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes a value into its Text through a format, e.g. format "{0:N0}" and 12000 gives "12,000".
/// </summary>
public class UITextFormatter : MonoBehaviour
{
	public Text text;
	public string format = "{0}";

	public void SetValue(object value)
	{
		text.text = string.Format(format, value);
	}
}
