/*
 * Maps short names to bundle paths, loads every registered path into the EZBundleManager cache in
 * one coroutine, and returns cached objects by name. Names must be registered and WaitForBundles
 * run to completion before GetInstance or GetTemplate, which only read the cache. Looking up an
 * unregistered name throws, except in IsBundleLoaded, which returns false.
 */
using BridaFen;
using BridaFen.EZBundles;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using BridaFen.SceneTransitionManager;
using UnityEngine;

public class AssetBundleContainer : MonoBehaviour
{
    private SortedList<string, string> paths = new SortedList<string, string>();

    public void RegisterBundle<T>(string name, string path) where T:class
    {
        // A duplicate name keeps its first path; the new path is dropped with only a trace
        // message.
        if (paths.ContainsKey(name))
        {
            Trace.TraceInformation (name + " already registered");
            return;
        }
        paths[name] = path;
    }

    public IEnumerator WaitForBundles(bool showLoading = true)
    {
        object loadingPopupId = null;

        if (showLoading)
        {
            loadingPopupId = LoadingPopupManager.Show(0f, false);
        }

        object timeStamp = Reporting.ReportStart ("OTHER", "LOADTASKSTART", null, null);

        // SortedList orders its values by key, so paths are handed over in name order.
        yield return StartCoroutine(EZBundleManager.Instance.LoadToCache(paths.Values));

        Reporting.ReportEnd ("OTHER", "LOADTASKEND", null, timeStamp);

        if (loadingPopupId != null)
        {
            LoadingPopupManager.Hide (loadingPopupId);
        }
    }

    public T GetInstance<T>(string name) where T:class
    {
        return EZBundleManager.Instance.GetCached<T>(GetPath(name));
    }

    public T GetTemplate<T>(string name) where T:class
    {
        // Fetches as UnityEngine.Object and casts with as, so a mismatched type gives null instead
        // of an exception.
        return EZBundleManager.Instance.GetCached<Object>(GetPath(name)) as T;
    }

    public bool IsBundleLoaded(string name)
    {
        if (!paths.ContainsKey (name))
        {
            return false;
        }

        return EZBundleManager.Instance.GetCached<Object> (GetPath (name)) != null;
    }

    private string GetPath(string name)
    {
        if (!paths.ContainsKey(name))
        {
            throw new System.Exception("Trying to get path by name=" + name + ", which isn't registered!");
        }
        return paths[name];
    }
}
