using UnityEngine;

/// <summary>
/// The root of a templated layout. Setting Template fills every templated part below it
/// (TemplatedText, TemplatedLabel, TemplatedImage... through their Init(templateName)).
/// </summary>
public class BaseLayoutHandler : MonoBehaviour
{
	private string template;

	/// <summary>
	/// The master-data row the layout shows (a gacha's GachaOfferDetail), for the parts below it.
	/// </summary>
	public object InfoObject { get; set; }

	public string Template
	{
		get { return template; }
		set
		{
			template = value;
			BroadcastMessage("Init", value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
