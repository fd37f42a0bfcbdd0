/*
 * Checks the URL popup: each URL in its message becomes a colored link with a matching child
 * button, the button reports its URL and closes the popup, and a message without URLs is left as
 * it is.
 */
using System.Linq;
using System.Reflection;
using BridaFen.MVP;
using BridaFen.SceneTransitionManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiscTests
{
	static UrlPopupController ShowUrlPopup(string message, System.Action<string> urlAction)
	{
		Program.Start("EmptyTestScene");
		PopupManager.Show(new UrlPopupModel(StandardPopupDataModel.Ok("Links", message), urlAction));
		// Waits up to 50 frames for the controller to be bound to its stack item.
		Engine.Run(50, () => Object.FindObjectOfType<UrlPopupController>()?.StackItem != null);
		return Object.FindObjectOfType<UrlPopupController>();
	}

	static Text MessageOf(UrlPopupController popup)
	{
		// Reads the private message field by reflection, so renaming that field breaks these
		// tests.
		return (Text)typeof(UrlPopupController).GetField("message", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
	}

	[Fact]
	public void UrlPopupTurnsEachUrlIntoALinkWhoseButtonClosesAndOpensIt()
	{
		string opened = null;
		var popup = ShowUrlPopup("See https://example.com/a and http://www.test.org/b now", url => opened = url);

		var message = MessageOf(popup);
		Assert.Equal("See <color=#ffffffff><a href=urlButton0>https://example.com/a</a></color> and "
			+ "<color=#ffffffff><a href=urlButton1>http://www.test.org/b</a></color> now", message.text);
		var buttons = Enumerable.Range(0, message.transform.childCount).Select(i => message.transform.GetChild(i).GetComponent<Button>()).ToArray();
		Assert.Equal(new[] { "urlButton0", "urlButton1" }, buttons.Select(b => b.name).ToArray());

		// Pressing the second button must report the second URL, so buttons stay paired with their
		// links by name.
		buttons[1].onClick.Invoke();
		Engine.Run(20);

		Assert.Equal("http://www.test.org/b", opened);
		Assert.Equal(0, PopupManager.PopupCount);
	}

	[Fact]
	public void UrlPopupWithoutUrlsKeepsTheMessageAndMakesNoButtons()
	{
		var popup = ShowUrlPopup("Nothing to open", url => { });

		var message = MessageOf(popup);
		Assert.Equal("Nothing to open", message.text);
		Assert.Equal(0, message.transform.childCount);
		popup.OnDismissButton();
		Engine.Run(20);
	}
}
