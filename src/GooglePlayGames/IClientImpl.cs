/*
 * Declares platform-specific hooks that build a platform configuration and a token client, fetch
 * player stats for a native API client pointer through a callback, and set popup gravity.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		PlatformConfiguration CreatePlatformConfiguration (PlayGamesClientConfiguration clientConfig);
		TokenClient CreateTokenClient (bool reset);
		void GetPlayerStats (IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
		void SetGravityForPopups (IntPtr apiClient, Gravity gravity);
}
}
