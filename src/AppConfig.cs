/*
 * Holds the app's fixed build settings and derives per-environment values from the one static
 * GameServer choice. Static readonly fields such as IsProduction, BundleId and the key strings are
 * computed once when the class is initialised, so they reflect GameServer's value at that moment.
 * GetEnvUrl resolves the server address, preferring a saved custom server and otherwise indexing
 * envUrls by the enum, whose Production slot is filled only by SetProdURL.
 * RemoteServerCertificates picks the pinned key set for the current environment on every read.
 */
using BridaFen.ABLib;
using BridaFen.MVP;
using UnityEngine;

public partial class AppConfig {
#region Configurable
  public const SceneName defaultScene = SceneName.HomeScene;
  public const string gameName = "Blood Brothers 2";
  public const string ndkVersion = "2.5.8";
  public const string adVersion = "2.3";
  public const string adjustToken = "YOUR_ADJUST_APP_TOKEN";
  public const string socialLeaderboardName = "YOUR_LEADERBOARD_ID";
  public const int networkTimeout = 30000;
  public const int networkRetries = 3;
  const string ProductionBundleId = "com.bridafen.west.BloodBrothers2";
  const string SandboxBundleId = "com.bridafen.west.BloodBrothers2.dev";
  const string ProductionDisplayName = "BB2 (RPG)";
  const string SandboxDisplayName = "BB2 (RPG) (SANDBOX)";
  public const bool IsSplitApk = false;
  public const string cdnURL = "http://files.gamecdn.example/files/bb2";
  public const string masterdataSalt = "YOUR_MASTERDATA_SALT";
  public const string masterdataName = "client_master.bin";
  public const bool useLocalMasterData = false;
  public const string ABLibURL = "http://files.gamecdn.example/files/bb2/ab";
  public const string pubnubSecretKey = "";
  public const string jsonFileURL = "http://config.gamecdn.example/url.json";
  #endregion Configurable

  /// <summary>
  /// Non-const statics, so these values can be reassigned at runtime.
  /// </summary>
  public static string buildHash = "Local";
  public static string buildDate = "Local";

  public static ServerEnvironment GameServer = ServerEnvironment.Production;

  /// <summary>
  /// Indexed by the integer value of ServerEnvironment, so entries must stay in enum declaration
  /// order; for example DevQA2 is 2 and maps to the third URL. The last slot belongs to Production
  /// and stays null until SetProdURL stores a URL.
  /// </summary>
  static string[] envUrls = {
    "http://localhost:8090",
    "http://bb2-dev-qa.dev.gameserver.example",
    "http://bb2-dev-qa-2.gameserver.example",
    "http://bb2-dev.dev.gameserver.example",
    "http://bb2-dev2.dev.gameserver.example",
    "http://bb2-dev3.dev.gameserver.example",
    "http://bb2-dev4.dev.gameserver.example",
    "http://bb2-stage.dev.gameserver.example",
    null
  };

  // Certificate required to be pinned by the server!  Production server would require
  // one certificate, while pre-production servers will require a different one.
  static readonly string[] productionServerPublicKeys = new string[] {
    "3082010A0282010100A258D2DEE9B585C72630DA650A2A170C9103FDA0E5904CF82FA2F20BA20C8BEC3BAE54622377D3F84495B35A1C692A79EAE486BBCBABEBC04557E2145FF587B91B68D2679C55D7A21A7F2237F44A9A79BE4880D4F1782710B19BA8EFE0B3FAD711F103A6B9213268D8AA2F62396AD973ACCC844E0BECC71D0987669FE68BBA3015119085E51121C08A48724C98E0429723FBA87B4FA4E810AD44A21C7E9F473C921815AA49D27DD74270A1B4DF143FA37A6B54C5B08C624A333B6F70EEF0A10E108BEBD41E48DFCE9EFF683D7F101021A8848D90B4CF10C3E8248D790201EF94443670BF56663E7D8677C83F18322F783C4988E1851C781FD399E1862C26E7E70203010001", //prod
    "3082010A0282010100F732FC5FE8F1ED79BAF959252A8A4E6D715591A1B62B3911BB809138E154C2DC3D65DCE1CF2C8EDFF06E2EC69C2F9F6D1ECA44CC7B5852CB2377E16D18152A5C67DDC0ABCBF7084504DE6F9579217A1C4D303C553B9DD7ACBC9A832197ACCD02C18E94CDC649E9B6B8AB4633CDBE66F56B4E26095FCC5DC1D28107C0ED094FAC9BC7E956BCA1AB7FD99598047052C1510B65AF7B745CBE753DB8D5EAF30FC7A4927B77252D79F08CA775D79644FA62C1DEA870A36FD41F56AEBB074A0A4219686E7A0786E697C29CB0EFE3D20A8363F6F8C6D2B4797CFBA29431A8CAFA1B1514B7995744474F4FAD08F78D1CA0F42F045A6DFE1589C07457CE7CE7FC667035AD0203010001"  // prod-proxy-frankfurt
  };

  static readonly string[] devServerPublicKeys = new string[] {
    "3082010A0282010100A3984DC2C149BF9C54E2C5674741BF414CC8A91F514FD45791970818DF071B7517047CE0C866BB11DD2659EE373B4167E95C9992F0A5CE02031A6A18FE31B87D3CE1E4715F85AABDDA6B20F1E7F9198E45F2EF5F8A439107090CB13011626C1F126BEC5408DC9A4627AE150088FE93D498A0B77A018D03D278E31D1B5FC12235D4324B89C5560CA2838FC4E869FE7371EC123A53F648E50EC7BD234B572663535A8E4E07148850741FBED8E6FA35A862B31EAE5DEB6B9E4F88953738F9F3F237D2F1D55F7FF6FD7673816B2A7F22E5EEE21C712D3C871648C9A32603E283F0DA6930A5FFAF922639B05AC6A3174870D8B57FF00F9172E5E03AFBF45518AECCC90203010001"  // dev,stage
  };

  public class Production {
    public const string appId = "Blood-Brothers-2-Android";
    public const string premiumCurrency = "MobaCoins";
  }

  public class Development {
    public const string appId = "Blood-Brothers-2-Android";
    public const string premiumCurrency = "MobaCoins";
  }

  /// <summary>
  /// Declaration order fixes each member's integer, which indexes envUrls; inserting or reordering
  /// members shifts every URL lookup.
  /// </summary>
  public enum ServerEnvironment {
    Local,
    DevQA,
    DevQA2,
    Development1,
    Development2,
    Development3,
    Development4,
    Staging,
    Production,
  }

  /// <summary>
  /// Copies the asset-bundle simulation setting once, at class initialisation.
  /// </summary>
  public static readonly bool UseLocalAssets = AssetBundleLoadConfiguration.SimulateAssetBundleInEditor;

  // Is production variant
  public static readonly bool IsProduction = GameServer == ServerEnvironment.Production || GameServer == ServerEnvironment.Staging;
  /// <summary>
  /// IsProduction, just above, is true for both Staging and Production, while this is true for
  /// Production only. Both read GameServer once during static initialisation, so later assignments
  /// to GameServer leave them unchanged.
  /// </summary>
  public static readonly bool IsLiveProduction = GameServer == ServerEnvironment.Production;

  public static LogLevel LogLevel {
    get {
      // Production and Staging log with Error alone; all other environments combine the Production
      // and Error flags.
      return IsProduction ? LogLevel.Error : LogLevel.Production | LogLevel.Error;
    }
  }
  public static readonly bool EnableDebug = !IsProduction;

  /// <summary>
  /// Unlike the readonly fields, this reads GameServer on each access. Production gets its key list
  /// and Staging gets the dev/stage list. Local and every dev environment get null.
  /// </summary>
  public static string[] RemoteServerCertificates {
    get {
      if (GameServer == ServerEnvironment.Production) {
        return productionServerPublicKeys;
      } else if (GameServer == ServerEnvironment.Staging) {
        return devServerPublicKeys;
      }
      return null;
    }
  }

  /// <summary>
  /// As with the other IsProduction-based fields below, Staging selects the production value here.
  /// </summary>
  public static readonly string pubnubPublishKey = !IsProduction ? "YOUR_PUBNUB_PUBLISH_KEY_DEV" : "YOUR_PUBNUB_PUBLISH_KEY_PROD";

  public static readonly string pubnubSubscribeKey = !IsProduction ? "YOUR_PUBNUB_SUBSCRIBE_KEY_DEV" : "YOUR_PUBNUB_SUBSCRIBE_KEY_PROD";

  public static readonly string AppId = !IsProduction ? Development.appId : Production.appId;

  public static readonly string BundleId = !IsProduction ? SandboxBundleId : ProductionBundleId;
  public static readonly string PremiumCurrency       = !IsProduction ? Development.premiumCurrency : Production.premiumCurrency;
  public static bool             isDebugBuild         = Debug.isDebugBuild;
  public static readonly string  DisplayName          = !IsProduction ? SandboxDisplayName : ProductionDisplayName;

  public static string clientVersion = "5.2.0";
  public static string buildVersion = "6023";

  /// <summary>
  /// Only the Production slot changes. GetEnvUrl returns this url whenever GameServer is Production
  /// and no custom server is active.
  /// </summary>
  public static void SetProdURL(string url) {
    envUrls[(int)ServerEnvironment.Production] = url;
  }

  /// <summary>
  /// Staging and Production return false; every other member returns true.
  /// </summary>
  public static bool IsDevEnvironment(ServerEnvironment env) {
    return env == ServerEnvironment.Local ||
           env == ServerEnvironment.DevQA ||
           env == ServerEnvironment.DevQA2 ||
           env == ServerEnvironment.Development1 ||
           env == ServerEnvironment.Development2 ||
           env == ServerEnvironment.Development3 ||
           env == ServerEnvironment.Development4;
  }

  /// <summary>
  /// Maps each environment to a short name. A value outside the enum matches no case and yields the
  /// empty string.
  /// </summary>
  public static string GetEnvName(ServerEnvironment serverEnv) {
    string envName = string.Empty;
    switch (serverEnv) {
      case AppConfig.ServerEnvironment.Local:
        envName = "local";
        break;
      case AppConfig.ServerEnvironment.DevQA:
        envName = "devqa_blue";
        break;
      case AppConfig.ServerEnvironment.DevQA2:
        envName = "devqa_green";
        break;
      case AppConfig.ServerEnvironment.Development1:
        envName = "dev1";
        break;
      case AppConfig.ServerEnvironment.Development2:
        envName = "dev2";
        break;
      case AppConfig.ServerEnvironment.Development3:
        envName = "dev3";
        break;
      case AppConfig.ServerEnvironment.Development4:
        envName = "dev4";
        break;
      case AppConfig.ServerEnvironment.Staging:
        envName = "stg";
        break;
      case AppConfig.ServerEnvironment.Production:
        envName = "prod";
        break;
    }
    return envName;
  }

  public static string GetEnvUrl() {
    if (LoginSceneController.UsingCustomURL && !string.IsNullOrEmpty(BBPrefs.SavedCustomServer)) {
      return "http://" + BBPrefs.SavedCustomServer;
    }
    return envUrls[(int)GameServer];
  }
}
