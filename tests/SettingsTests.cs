using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameServerTest
{
	/// <summary>The name-change popup pushed as popups are, with the name typed into its field.</summary>
	SimpleInputPopupController OpenChangeName(string typed, System.Action onSuccess)
	{
		LogInToHome();
		var model = new ChangeNamePopupModel(onSuccess);
		MVPStack.Instance.Push(new Popup(model, model.scene));
		Engine.Run(200, () => Object.FindObjectOfType<SimpleInputPopupController>()?.StackItem != null, 2);
		var popup = Object.FindObjectOfType<SimpleInputPopupController>();
		var field = (InputField)typeof(SimpleInputPopupController).GetField("inputField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(popup);
		field.text = typed;
		return popup;
	}

	[Fact]
	public void ChangeNameSendsTheNicknameAndKeepsItInTheGamer()
	{
		bool succeeded = false;
		var popup = OpenChangeName("Valkyr", () => succeeded = true);

		popup.OnSubmit();
		Engine.Run(2000, () => succeeded, 2);

		Assert.Equal("Valkyr", SuperNovaModelManager.Instance.Get<Gamer>().Nickname);
		Assert.Equal("Valkyr", (string)server.Player(ServerUser())["gamer"]["nickname"]);
		Engine.Run(100, () => Object.FindObjectOfType<SimpleInputPopupController>() == null, 2);
		Assert.Null(Object.FindObjectOfType<SimpleInputPopupController>());
	}

	/// <summary>The server's name for this device's user: the middle of the SDK token.</summary>
	static string ServerUser()
	{
		return SELLEVAN.LCDSDK.GetAccessToken().Substring("lcd-local.".Length).Split('.')[0];
	}

	[Fact]
	public void RefusedNicknameShowsTheProfanityMessageAndKeepsTheName()
	{
		bool succeeded = false;
		var popup = OpenChangeName("heckboy", () => succeeded = true);
		var message = (Text)typeof(SimpleInputPopupController).GetField("helpMessage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(popup);

		popup.OnSubmit();
		Engine.Run(2000, () => message.text == BBLocalization.Get("ui_name_profanity", null), 2);

		Assert.Equal(BBLocalization.Get("ui_name_profanity", null), message.text);
		Assert.False(succeeded);
		Assert.Equal((string)Data("login.json")["gamer"]["nickname"], SuperNovaModelManager.Instance.Get<Gamer>().Nickname);
		Assert.NotNull(Object.FindObjectOfType<SimpleInputPopupController>());
	}
}
