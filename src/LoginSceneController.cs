using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;

/// <summary>
/// The login scene: signs the SDK user in to the game server, loads master data and the player's
/// state into the model store, then goes to the first-run download scene or the home scene.
/// </summary>
public class LoginSceneController : MonoBehaviour
{
	/// <summary>Set once login has finished; a restart clears it.</summary>
	public static bool IsLoggedIn;

	/// <summary>Run once instead of going to the home scene when the next login finishes.</summary>
	public static Action OnLogin;

	/// <summary>Whether the server saved in BBPrefs.SavedCustomServer is used.</summary>
	public static bool UsingCustomURL;

	void Start()
	{
		StartCoroutine(Login());
	}

	IEnumerator Login()
	{
#if UNITY_EDITOR || BBDEBUG
		AppConfig.GameServer = BBPrefs.SavedDevEnvSelection;
#endif
		if (AppConfig.GetEnvUrl() == null)
		{
			// The production server of this client version is listed in url.json.
			WWW www = new WWW(AppConfig.jsonFileURL);
			yield return www;
			AppConfig.SetProdURL(JsonConvert.DeserializeObject<ClientUrlConfig>(www.text).GetClientURL());
		}
		Singleton<StartupManager>.CreateInstance();
		BBRequest request = Singleton<BBRequest>.Instance;

		// The first request carries no master data version: the server answers 409 and BBRequest
		// downloads master data through StartupManager before retrying.
		SupernovaResponseData<PreLoginResponse> preLogin = null;
		request.Get<SupernovaResponseData<PreLoginResponse>>("/auth/prelogin", r => preLogin = r);
		while (preLogin == null)
		{
			yield return null;
		}
		Log.Info("PreLogin: activeUser={0}", preLogin.Result.ActiveUser);

		LoginResponse login = null;
		request.Post<LoginResponse>("/auth/login", null, r => login = r);
		while (login == null)
		{
			yield return null;
		}
		Store(login.Gamer);
		Store(login.GamerSync);
		Store(login.GamerProgress);
		Store(login.GamerCurrentStage);
		Store(login.GamerPersuade);
		Store(login.EventStatus);
		Store(login.GamerCharacterStorage);
		Store(login.GamerUgs);
		Store(login.GuildData);
		// The premium currency is the SDK wallet's: the store's screens read it from the model store.
		ASCBalance.SyncBalance();

		SupernovaResponseData<GetTokenResponse> token = null;
		request.Get<SupernovaResponseData<GetTokenResponse>>("/auth/token", r => token = r);
		while (token == null)
		{
			yield return null;
		}
		SupernovaRequest.OAuthToken = token.Result.OauthToken;

		// The refresh is the sync plus the login bonus the server claimed for this day.
		SupernovaResponseData<GamerRefreshResponse> refresh = null;
		request.Get<SupernovaResponseData<GamerRefreshResponse>>("/gamer/refresh", r => refresh = r);
		while (refresh == null)
		{
			yield return null;
		}

		// Asset bundles come from the CDN, or from the dev server itself as master data does. The
		// embedded assets' manager is made with it (as StandAloneDMDownloader does): it is ready
		// (Start) by the time a screen loads a thumbnail.
		Singleton<EmbeddedAssetManager>.CreateInstance();
		bool assetsReady = false;
		string assetUrl = AppConfig.IsDevEnvironment(AppConfig.GameServer) || UsingCustomURL ? AppConfig.GetEnvUrl().TrimEnd('/') + "/ab" : AppConfig.ABLibURL;
		Singleton<AssetBundleManager>.Instance.Initialize(assetUrl, 10, 0, 30, 50, 100, 30, 0.5f, 0, 0, e =>
		{
			if (e != null)
			{
				Log.Error("Asset bundles unavailable: {0}", e.Message);
			}
			assetsReady = true;
		});
		while (!assetsReady)
		{
			yield return null;
		}
		// The older bundle library (EZBundles, the bundle containers' loader) reads its manifest of
		// the master data's version from the same root.
		var ezBundles = BridaFen.EZBundles.EZBundleManager.Instance;
		ezBundles.Initialize(assetUrl, new JsonFxSerializer(), new BridaFen.EZBundles.MRUCacheCountExpiration<UnityEngine.Object>(100), new BridaFen.EZBundles.MRUCacheCountExpiration<AssetBundle>(30));
		yield return ezBundles.StartCoroutine(ezBundles.UpdateVersion(SupernovaRequest.MasterDataVersion ?? 0));

		IsLoggedIn = true;
		if (OnLogin != null)
		{
			var onLogin = OnLogin;
			OnLogin = null;
			onLogin();
		}
		else if (BBPrefs.RequireBatchDownload)
		{
			Singleton<MVPStack>.Instance.Push(new Scene(SceneName.DownloadScene, new DownloadSceneModel(AppConfig.defaultScene)), StackBehaviour.Replace);
		}
		else
		{
			Singleton<MVPStack>.Instance.Push(new Scene(AppConfig.defaultScene), StackBehaviour.Replace);
		}
		// The login-time popups open over the scene the login goes to (pushes run in turn).
		Singleton<StartupManager>.Instance.StartCoroutine(LoginPopups(refresh.Result.DailyBonus));
	}

	/// <summary>The day's login bonuses, then the live announcements not read yet.</summary>
	static IEnumerator LoginPopups(GamerRefreshResponse.DailyBonusDesc dailyBonus)
	{
		yield return Singleton<StartupManager>.Instance.StartCoroutine(LoginBonusChecker.ShowLoginBonuses(dailyBonus));
		var container = Singleton<AssetBundleContainer>.Instance;
		yield return container.StartCoroutine(AnnouncementChecker.ShowAnnouncements(container));
	}

	static void Store<T>(T model) where T : class
	{
		if (model != null)
		{
			SuperNovaModelManager.Instance.Set(model);
		}
	}
}
