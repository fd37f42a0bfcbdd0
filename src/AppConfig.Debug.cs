/// <summary>Debug tools' settings: the server environment's short name and whether the debug widgets show.</summary>
public partial class AppConfig {
  public static string EnvString {
    get { return GetEnvName(GameServer); }
  }

  public static bool enableDebug {
    get { return EnableDebug; }
  }
}
