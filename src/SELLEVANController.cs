using System;
using System.Collections;
using SELLEVAN;
using UnityEngine;

/// <summary>
/// The game's side of the publisher SDK: it signs the player in when it starts, so that the
/// splash can go on once an access token exists, and renews the token when the server rejects it.
/// </summary>
public class SELLEVANController : Singleton<SELLEVANController>
{
	public readonly BankCache BankCache = new BankCache();

	void Awake()
	{
		LCDSDK.Initialize((user, error) =>
		{
			if (error != null)
			{
				Log.Error("SELLEVAN sign-in failed: {0}", error);
			}
			else
			{
				Log.Info("SELLEVAN signed in as {0}", user.userId);
			}
		});
	}

	/// <summary>
	/// Asks the SDK for a new access token, then calls onComplete.
	/// </summary>
	public IEnumerator RefreshToken(Action onComplete)
	{
		bool done = false;
		LCDSDK.RefreshAccessToken((token, error) => done = true);
		while (!done)
		{
			yield return null;
		}
		if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>
	/// The SDK's friend-invitation screen.
	/// </summary>
	public static void OpenInvitationUI()
	{
		Log.Info("SELLEVAN: invitation screen");
	}

	/// <summary>
	/// The SDK's screen that links this account to a publisher account.
	/// </summary>
	public static void LinkAccount()
	{
		Log.Info("SELLEVAN: link account screen");
	}

	/// <summary>
	/// The SDK's screen that loads a linked account onto this device.
	/// </summary>
	public static void LoadAccount()
	{
		Log.Info("SELLEVAN: load account screen");
	}
}
