/*
 * Keeps local build and tool paths as JSON in PlayerPrefs under one key and derives build file
 * paths from them. SaveSettings writes the whole object; LoadSettings and MasterDataPath read that
 * key back, each handling a null result differently.
 */
#region

using Pathfinding.Serialization.JsonFx;
using UnityEngine;

#endregion

public class LocalCmsSettings
{
    #region Settings

		public string AntExecutable { get; set; }
		public string MakeExecutable { get; set; }
    public string TuningPath { get; set; }
    public string ContentServerPath { get; set; }
    public string ServerPath { get; set; }
    /// <summary>
    /// Recomputed from TuningPath on every read: "tuning" gives "tuning/thrift".
    /// </summary>
    public string ThriftMasterData { get { return TuningPath + "/thrift";} }

    public string BuildOutput { get; set; }
    /// <summary>
    /// With BuildOutput "out" and BuildId 7 this is "out/build_7.properties".
    /// </summary>
    public string BuildPropertiesFile { get { return BuildOutput + "/build_" + BuildId + ".properties"; } }
    public string ThriftOutput { get; set; }
    public int AssetVersion { get; set; }
    public int BuildId { get; set; }
    #endregion

    #region Public properties

    public static string MasterDataPath
    {
      get
      {
          LocalCmsSettings settings = JsonReader.Deserialize<LocalCmsSettings>(PlayerPrefs.GetString(PlayerPrefsKey, string.Empty));

          // A null result yields an empty string, not the defaults LoadSettings would use; with
          // "out" and 7 it returns "out/build_7_server_bb2/client_master.bin".
          if (settings != null)
          {
              return string.Format("{0}/build_{1}_server_bb2/client_master.bin", settings.BuildOutput, settings.BuildId);
          }
          return string.Empty;
      }
    }
		#endregion
		
    #region Public static methods

    public static void SaveSettings(LocalCmsSettings settings)
    {
        PlayerPrefs.SetString(PlayerPrefsKey, JsonWriter.Serialize(settings));
    }

    public static LocalCmsSettings LoadSettings()
    {
        // Falls back to defaults when deserialization returns null, so the result is never null.
        return JsonReader.Deserialize<LocalCmsSettings>(PlayerPrefs.GetString(PlayerPrefsKey, string.Empty)) ?? GetDefaultSettings();
    }

    public static LocalCmsSettings GetDefaultSettings()
    {
        // A new instance per call, so callers can modify it freely.
        return new LocalCmsSettings()
        {
            AntExecutable = "/Users/MyUserName/BridaFen/apache-ant-1.9.4/bin/ant",
            MakeExecutable = "/usr/bin/make",
            TuningPath = "/Users/MyUserName/BridaFen/BB2/tuning",
            ContentServerPath = "/Users/MyUserName/BridaFen/BB2/content-server",
            ServerPath = "/Users/MyUserName/BridaFen/BB2/server",
            BuildOutput = "/Users/MyUserName/BridaFen/BB2/cms-workspace",
            ThriftOutput = "/Users/MyUserName/BridaFen/BB2/client/Assets/Scripts/ThriftGenerated",
            AssetVersion = 294,
            BuildId = 9999
        };
    }
    #endregion

    #region privates

    private const string PlayerPrefsKey = "LocalCmsSettings";

    #endregion
}
