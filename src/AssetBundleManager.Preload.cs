/*
 * Preloads a set of asset paths by splitting them between the embedded-asset manager and the asset
 * bundle service, then waits as a coroutine, one frame at a time, until both sides report back.
 * While the bundle side is in flight, its cancelable operation sits in _cancelOps, which RefCount
 * counts, and the completion callback takes it out again. Progress blends the two sides into one
 * fraction, and errors from both are gathered into a single array for the final callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BridaFen.ABLib;


public partial class AssetBundleManager
{
    /// <summary>
    /// Load operations still holding their bundles.
    /// </summary>
    public int RefCount
    {
        get { return _cancelOps.Count; }
    }

    /// <summary>
    /// Embedded assets are preloaded from the build, the others from their bundles; progress
    /// counts both, and the callback gets every error (none when all loaded).
    /// </summary>
    public IEnumerator PreloadAssets(IEnumerable<string> paths, AssetBundlePriorityType priority, Action<float> updateProgress = null, Action<Exception[]> callback = null)
    {
        // Duplicates are dropped so each path is loaded once and counted once in progress.
        var all = paths.Distinct().ToArray();
        var embedded = all.Where(p => EmbeddedAssetManager.Instance.IsAssetEmbedded(p)).ToArray();
        var bundled = all.Except(embedded).ToArray();
        var errors = new List<Exception>();
        // Counts embedded loads not yet called back; each callback lowers it, and the wait loop
        // needs it at zero.
        var pending = embedded.Length;
        float bundleProgress = 0f;
        bool bundlesDone = bundled.Length == 0;
        Action report = () =>
        {
            // Example: with 4 paths, 2 of them embedded and 1 of those done, and bundles at 0.5,
            // progress is (2 - 1 + 0.5 * 2) / 4 = 0.5.
            if (updateProgress != null && all.Length > 0)
                updateProgress((embedded.Length - pending + bundleProgress * bundled.Length) / all.Length);
        };

        foreach (var path in embedded)
        {
            EmbeddedAssetManager.Instance.PreloadAsset(path, e =>
            {
                if (e != null)
                    errors.Add(e);
                pending--;
                report();
            });
        }

        if (!bundlesDone)
        {
            if (_assetBundleService == null)
            {
                errors.Add(new InvalidOperationException("AssetBundleService not initialized."));
                bundlesDone = true;
            }
            else
            {
                // Declared before the call so the completion lambda can refer to it. If the
                // service completes during the call, the lambda still sees null here, bundlesDone
                // is already true, and the operation is never added to _cancelOps.
                ICancelableOperation cancelOp = null;
                cancelOp = _assetBundleService.PreloadAssets(bundled, priority, p =>
                {
                    bundleProgress = p;
                    report();
                }, e =>
                {
                    errors.AddRange(e.Where(x => x != null));
                    bundlesDone = true;
                    if (cancelOp != null)
                        _cancelOps.Remove(cancelOp);
                });
                if (!bundlesDone)
                    _cancelOps.Add(cancelOp);
            }
        }

        // Yielding null resumes on the next frame, so the callbacks above get the chance to lower
        // pending and set bundlesDone.
        while (pending > 0 || !bundlesDone)
            yield return null;

        if (callback != null)
            callback(errors.ToArray());
    }
}
