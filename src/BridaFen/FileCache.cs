/*
 * Fetches a byte file from a URL once per version and keeps it under the persistent data path,
 * recording the version in PlayerPrefs under a key built from the name. ReadThrough is a
 * coroutine. It returns the stored bytes when the saved version matches and the file exists.
 * Otherwise it downloads with WWW, retrying whenever the caller's error handler signals readiness,
 * then writes the file and saves the version. Data is set only when ReadThrough finishes.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace BridaFen
{
namespace EZBundles
{
    public class FileCache
    {
        int version;
        string url;
        string name;

        public FileCache(int version, string url, string name)
        {
            this.version = version;
            this.url = url;
            this.name = name;
        }
        public byte[] Data { get; private set; }
        public IEnumerator ReadThrough(Action<Action> onNetworkError)
        {
            string path = Application.persistentDataPath + "/" + name + ".bytes";
            // GetVersion reports 0 when nothing is stored, so version 0 with an existing file
            // counts as cached.
            byte[] data = LoadCached(version, path);
            if (data != null)
            {
                System.Diagnostics.Trace.Write("Using cached " + name + "data version " + version, "EZBundles");
                Data = data;
                yield break;
            }

            WWW www = null;
            while (true)
            {
                System.Diagnostics.Trace.Write(string.Format("Downloading " + name + "data version {0} from url {1}", version, url), "EZBundles");
                www = new WWW(url);
                yield return www;

                if (www.error != null)
                {
                    System.Diagnostics.Trace.Write("Download error:" + www.error, "EZBundles");
                    www.Dispose();
                    // The loop pauses until onNetworkError calls the action it was given. Only
                    // then is the download attempted again, and there is no limit on attempts.
                    bool ready = false;
                    onNetworkError(() =>
                    {
                        ready = true;
                    });
                    while (!ready)
                    {
                        yield return 0;
                    }
                }
                else
                {
                    break;
                }
            }

            Data = www.bytes;

            // The file is written before the version is saved. An interruption between the two
            // leaves the old version key, and the next run downloads again.
            File.WriteAllBytes(path, Data);

            www.Dispose();

            SaveVersion();
        }

        private byte[] LoadCached(int version, string path)
        {
            if (GetVersion() != version)
                return null;
            if (!File.Exists(path))
                return null;
            byte[] data = File.ReadAllBytes(path);
            return data;
        }

        /// <summary>
        /// One key per name, so several caches with different names keep separate versions.
        /// </summary>
        private string VersionKey { get { return name + "_version"; } }

        private int GetVersion()
        {
            if (!PlayerPrefs.HasKey(VersionKey))
                return 0;
            return PlayerPrefs.GetInt(VersionKey);
        }

        private void SaveVersion()
        {
            PlayerPrefs.SetInt(VersionKey, version);
            PlayerPrefs.Save();
        }
    }
}
}
