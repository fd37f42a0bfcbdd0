// Stand-in for the Google Play Games plugin for Unity (GooglePlayGames, GooglePlayGames.BasicApi,
// GooglePlayGames.Native.PInvoke): PlayGamesPlatform for sign-in, and the types the in-tree fragments
// of the plugin (IClientImpl, ...) name. There are no Google Play services on this machine: sign-in answers
// false and the user stays signed out.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		/// <summary>Makes this the social platform in use.</summary>
		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		/// <summary>Signs in; the callback gets whether it worked (here: false, no Play services).</summary>
		public void Authenticate(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}

		public void SignOut()
		{
		}
	}

	/// <summary>The signed-in user.</summary>
	public class PlayGamesLocalUser
	{
		/// <summary>The player's statistics from Play Games.</summary>
		public class PlayerStats
		{
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		Success = 0,
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	/// <summary>The native client's platform settings.</summary>
	public abstract class PlatformConfiguration
	{
	}
}
