using UnityEngine;

/// <summary>
/// Keeps the path of the local master data file in PlayerPrefs, falling back to a built-in default
/// when no path has been saved.
/// </summary>
public class LocalData
{
    const string PlayerPrefsKey = "LocalMasterData";
    const string DefaultMasterDataPath = "/Users/developer/bb2/data/client_master.bin";

    public static string MasterDataPath
    {
        get
        {
            return PlayerPrefs.GetString(PlayerPrefsKey, DefaultMasterDataPath);
        }
        set
        {
            // Unity writes PlayerPrefs to disk on application quit or on PlayerPrefs.Save.
            PlayerPrefs.SetString(PlayerPrefsKey, value);
        }
    }
}
