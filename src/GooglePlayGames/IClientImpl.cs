/*
 * Platform hooks that build the platform configuration, create a token client with a reset flag,
 * and fetch player stats through a native client pointer with a status-code callback.
 */
namespace GooglePlayGames
{
	using System;

	using GooglePlayGames.BasicApi;
	using GooglePlayGames.Native.PInvoke;

	internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClient, Action<CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
    }
}
