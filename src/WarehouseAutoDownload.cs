/*
 * Background downloader that, after a 10-second delay, loads a Thrift list of files from the
 * warehouse and fetches them one at a time through WarehouseManager. routineIndex acts as a
 * generation counter: Begin, Pause and a version change each bump it, and a running coroutine
 * exits once its captured value no longer matches. nextIndex persists across pauses, so Begin
 * resumes after the last requested file. When the list ends or loading fails, the component
 * destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tanuki.Warehouse;

public class WarehouseAutoDownload : Singleton<WarehouseAutoDownload>
{
    public static readonly string kListFilename = "autodownloads";
    private WaitForSeconds delayForIndex = new WaitForSeconds(10);

    private WarehouseDownloads list;
    private int nextIndex = 0;
    private int routineIndex = 0;
    private bool currentlyDownloading = false;

    void Start()
    {
        OnWarehouseVersionChanged();
    }

    public void Begin()
    {
        if (list == null)
            return;
        // Begin is ignored while a file is in flight; a paused coroutine still waits for that
        // download, then sees the changed routineIndex and exits.
        if (currentlyDownloading)
            return;
        Log.Debug("WarehouseAutoDownload.Begin()");
        ++routineIndex;
        StartCoroutine(DoDownloads(routineIndex));
    }

    public void Pause()
    {
        if (list == null)
            return;
        ++routineIndex;
        Log.Debug("WarehouseAutoDownload.Pause()");
    }

    void OnWarehouseVersionChanged()
    {
        if (AppConfig.warehouseMode == WarehouseManager.Mode.EditorOnly)
            return;
        Log.Debug("WarehouseAutoDownload.OnWarehouseVersionChanged()");
        // Clearing list makes an older DoDownloads loop stop at its next null check, and nextIndex
        // restarts at the first file.
        list = null;
        nextIndex = 0;
        ++routineIndex;
        StartCoroutine(RequestList(routineIndex));
    }

    IEnumerator RequestList(int routineIndex)
    {
        yield return delayForIndex;
        if (routineIndex != this.routineIndex)
            yield break;

        var content = Singleton<WarehouseManager>.Instance.BytesForFile(kListFilename);
        yield return StartCoroutine(content.WaitForCompletion());
        if (content.isError)
        {
            Log.Error("Failed to get autodownload index file. {0}", content.error);
            OnCompleted();
            yield break;
        }
        // This is checked again because Pause or a version change may have come during the file
        // wait.
        if (routineIndex != this.routineIndex)
            yield break;

        string error = ThriftUtility.Load(content.value, "autodownload index", out list, ThriftUtility.SecureMode.Default);
        if (!string.IsNullOrEmpty(error))
        {
            Log.Error("Failed to parse autodownload index file. {0}", error);
            OnCompleted();
            yield break;
        }
        Begin();
    }

    IEnumerator DoDownloads(int routineIndex)
    {
        yield return delayForIndex;
        if (list == null)
        {
            yield break;
        }
        while (nextIndex < list.Index.Count)
        {
            if (list == null)
            {
                yield break;
            }
            if (routineIndex != this.routineIndex)
                yield break;
            currentlyDownloading = true;
            Promise<string> cur = Singleton<WarehouseManager>.Instance.AutodownloadFile(list.Index[nextIndex]);
            // The index advances before the wait, so after a pause that file is not requested
            // again.
            nextIndex++;
            while (!cur.isDone)
                yield return 0;
            currentlyDownloading = false;
            if (list == null)
            {
                yield break;
            }
        }
        OnCompleted();
    }

    void OnCompleted()
    {
        Destroy(this);
    }
}
