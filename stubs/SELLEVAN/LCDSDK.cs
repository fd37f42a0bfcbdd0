// Stand-in for the SELLEVAN publisher SDK's entry point (SELLEVAN.LCDSDK): sign-in and the SDK's web channel.
// Sign-in is local: Initialize makes this machine's account (a user id kept in PlayerPrefs) and an access
// token for this run. No outside calls.
using System;
using System.Collections.Generic;
using SELLEVAN.Internal.Web;
using UnityEngine;

namespace SELLEVAN
{
	public static class LCDSDK
	{
		const string UserIdKey = "sellevan_local_user_id";
		static string accessToken;

		/// <summary>The signed-in user, or null before Initialize.</summary>
		public static User.User CurrentUser { get; private set; }

		public static bool IsInitialized
		{
			get { return CurrentUser != null; }
		}

		/// <summary>Initialises the SDK and signs in this machine's account; the callback gets the user.</summary>
		public static void Initialize(Action<User.User, SELLEVANError> onLoggedIn)
		{
			if (CurrentUser == null)
			{
				long userId;
				if (!long.TryParse(PlayerPrefs.GetString(UserIdKey, string.Empty), out userId))
				{
					userId = 1 + (long)(new System.Random().NextDouble() * 999999999);
					PlayerPrefs.SetString(UserIdKey, userId.ToString());
					PlayerPrefs.Save();
				}
				CurrentUser = new User.User(userId);
				accessToken = NewToken();
			}
			if (onLoggedIn != null)
			{
				onLoggedIn(CurrentUser, null);
			}
		}

		/// <summary>The access token of this run, or null until the SDK is initialised.</summary>
		public static string GetAccessToken()
		{
			return accessToken;
		}

		/// <summary>Issues a new token for the signed-in user.</summary>
		public static void RefreshAccessToken(Action<string, SELLEVANError> onRefreshed)
		{
			if (CurrentUser != null)
			{
				accessToken = NewToken();
			}
			if (onRefreshed != null)
			{
				onRefreshed(accessToken, null);
			}
		}

		/// <summary>Signs out; GetAccessToken gives null until Initialize runs again.</summary>
		public static void Logout()
		{
			CurrentUser = null;
			accessToken = null;
		}

		/// <summary>A request on the SDK's web channel (the local server); the handler gets the reply.</summary>
		public static void SELLEVANExecute(string method, string path, Dictionary<string, string> query, Dictionary<string, object> body, SDKWebCallbackHandler handler)
		{
			SDKWebUtil.Execute(method, path, query, body, handler);
		}

		static string NewToken()
		{
			return "lcd-local." + CurrentUser.userId + "." + Guid.NewGuid().ToString("N");
		}
	}
}
