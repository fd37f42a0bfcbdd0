/*
 * Queues download requests by salience and runs them as Unity coroutines on a MonoBehaviour,
 * limiting how many run at once. A request gets its cache when it is created. Starting it puts it
 * into a priority queue together with its unstarted dependencies. Update then moves it into one of
 * two lanes: a reserved lane kept for requests whose salience meets a threshold, or a common lane
 * for the rest. Initialize must run before Update does any work, and Dispose cancels everything
 * and removes the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BridaFen.Collections;
using BridaFen.DiagnosticModule;
using BridaFen.DownloadModule.WWW.Internal;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BridaFen.DownloadModule.WWW
{

    public class DownloadService : MonoBehaviour, IDisposable, IInspectable, IDownloadService
    {

        public event Action<IDownloadRequest, bool> RequestStarted;

        private int _concurrency;

        private PriorityQueue<DownloadRequest> _priorityQueue;

        private HashSet<DownloadRequest> _reservedLane;

        /// <summary>
        /// Initialize sets the two slot counts so that they add up to _concurrency, and throws
        /// otherwise.
        /// </summary>
        private int _reservedLaneSize;

        /// <summary>
        /// Minimum salience a queued request needs to be admitted to the reserved lane.
        /// </summary>
        private uint _reservedLaneThreshold;

        private HashSet<DownloadRequest> _commonLane;

        private int _commonLaneSize;

        private IFileCache _unityFileCache;

        private IFileCache _embeddedFileCache;

        /// <summary>
        /// Copied into each request when it is created, so changing it later does not affect
        /// requests that already exist.
        /// </summary>
        public bool verbose;

        public static class Factory
        {

            public static DownloadService Create(GameObject context, int concurency, float reservedLaneRatio = 0.25f, uint reserverdThreshold = 100)
            {
                return Create(context, null, concurency, reservedLaneRatio, reserverdThreshold);
            }

            public static DownloadService Create(GameObject context, IFileCache embeddedFileCache, int concurency, float reservedLaneRatio = 0.25f, uint reserverdThreshold = 100)
            {
                DownloadService service = context.AddComponent<DownloadService>();
                service.Initialize(embeddedFileCache, concurency, reservedLaneRatio, reserverdThreshold);
                return service;
            }
        }

        public void Initialize(int concurency, float reservedLaneRatio = 0.25f, uint reservedThreshold = 100)
        {
            Initialize(null, concurency, reservedLaneRatio, reservedThreshold);
        }

        public void Initialize(IFileCache embeddedFileCache, int concurrency, float reservedLaneRatio = 0.25f, uint reservedThreshold = 100)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("Initializing DownloadService with: embeddedFileCache={0}, concurrency={1}, reservedLaneRatio={2}, reservedThreshold={3}", embeddedFileCache, concurrency, reservedLaneRatio, reservedThreshold), "DownloadModule:i");

            // A ratio of 1 would leave no common slots, so it is rejected along with negative
            // values.
            if (reservedLaneRatio < 0 || reservedLaneRatio >= 1)
            {
                throw new ArgumentOutOfRangeException("reservedLaneRatio");
            }

            _unityFileCache = new UnityFileCache();
            _embeddedFileCache = embeddedFileCache;
            _concurrency = concurrency;

            _priorityQueue = new PriorityQueue<DownloadRequest>(16, null);
            _reservedLane = new HashSet<DownloadRequest>();
            // Example: concurrency 5 and ratio 0.25 give floor(1.25) = 1 reserved slot and
            // ceil(3.75) = 4 common slots, 5 in total. If float rounding of the products made the
            // sum differ, the check below throws.
            _reservedLaneSize = Mathf.FloorToInt(_concurrency * reservedLaneRatio);
            _reservedLaneThreshold = reservedThreshold;
            _commonLane = new HashSet<DownloadRequest>();
            _commonLaneSize = Mathf.CeilToInt(_concurrency * (1f - reservedLaneRatio));

            if (_reservedLaneSize + _commonLaneSize != _concurrency)
            {
                throw new InvalidOperationException("Something is wrong with the maths");
            }
        }

        public void Dispose()
        {
            // CancelRequest removes each queued request, so the loop repeats over fresh ToArray
            // copies until the queue is empty; the copy keeps the queue from changing while it is
            // enumerated.
            while (_priorityQueue.Count() > 0)
            {
                foreach (DownloadRequest request in _priorityQueue.ToArray())
                {
                    CancelRequest(request);
                }
            }
            _priorityQueue = null;

            foreach (DownloadRequest request in _commonLane)
            {
                request.Cancel();
            }
            _commonLane = null;

            foreach (DownloadRequest request in _reservedLane)
            {
                request.Cancel();
            }
            _reservedLane = null;

            // The fields are already null, so any Update that runs before destruction returns
            // early.
            Destroy(this);
        }

        public IDownloadRequest CreateRequest(string url, Checksum checksum, uint salience = 0U)
        {
            // The URL is escaped once here, so the cache lookups, the request and the log all use
            // the escaped form.
            url = Uri.EscapeUriString(url);

            // The cache is chosen when the request is created, not when it runs, so a version
            // cached later is not picked up by this request.
            IFileCache cache = GetCache(url, checksum);

            System.Diagnostics.Trace.WriteLineIf(verbose, string.Format("Creating request for url={0} hash={1} salience={2} cache={3}", url, checksum, salience, cache), "DownloadModule");

            return new DownloadRequest(url, checksum, salience, CreateRequestFactoryMethod, cache)
            {
                verbose = this.verbose
            };
        }

        public void StartRequest(IDownloadRequest request, IEnumerable<IDownloadRequest> dependencies)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("Starting request {0} with a salience={1}", request.URL, request.Salience), "DownloadModule");

            if (request.IsCancelled)
            {
                throw new InvalidOperationException("Can't start a cancelled request!");
            }

            // Dependencies that have already started are dropped, so the queue waits only on
            // pending ones. A request or dependency not created by this service fails its cast;
            // for dependencies this happens only when the sequence is enumerated.
            IEnumerable<DownloadRequest> unstartedDependencies = dependencies != null ? dependencies.Cast<DownloadRequest>().Where((d) => !d.IsStarted) : null;

            DownloadRequest downloadRequest = (DownloadRequest)request;

            // register salience changes so that queue doesn't have to re-shuffle elements all the time
            downloadRequest.SalienceChanged += _priorityQueue.UpdateSalience;

            _priorityQueue.Add(downloadRequest, downloadRequest.Salience, unstartedDependencies);
        }

        public void CancelRequest(IDownloadRequest request)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("Cancelling request {0} (started: {1}, completed: {2}, cancelled: {3}, error: {4})", request.URL, request.IsStarted, request.IsCompleted, request.IsCancelled, request.Error), "DownloadModule");

            DownloadRequest downloadRequest = (DownloadRequest)request;

            // request in a lane
            if (request.IsStarted && !request.IsCompleted && !request.IsCancelled)
            {
                downloadRequest.Cancel();
                return;
            }

            // A request that is neither running nor queued, such as a completed or already
            // cancelled one, is left alone.
            bool isInTheQueue = _priorityQueue.Remove(downloadRequest);
            if (!isInTheQueue)
            {
                return;
            }

            downloadRequest.SalienceChanged -= _priorityQueue.UpdateSalience;
            downloadRequest.Cancel();
        }

        private void Update()
        {
            // not initialized OR already disposed!
            if (_priorityQueue == null || _reservedLane == null || _commonLane == null)
            {
                return;
            }

            // nothing to do!
            if (_priorityQueue.IsEmpty)
            {
                return;
            }

            // we are full!
            if (_reservedLane.Count + _commonLane.Count >= _concurrency)
            {
                return;
            }

            // pick an appropriate lane (common or reserved)
            HashSet<DownloadRequest> lane = (_reservedLane.Count < _reservedLaneSize && _priorityQueue.Peek().Salience >= _reservedLaneThreshold) ? _reservedLane : _commonLane;
            if (lane == _commonLane && _commonLane.Count >= _commonLaneSize)
            {
                return;
            }
            DownloadRequest request = _priorityQueue.Dequeue();
            // Once the request is out of the queue, its salience changes no longer need to reorder
            // it.
            request.SalienceChanged -= _priorityQueue.UpdateSalience;

            // add to the lane
            StartCoroutine(ExecuteRequest(lane, request));
        }

        private IEnumerator ExecuteRequest(HashSet<DownloadRequest> lane, DownloadRequest request)
        {
            // The request takes up its lane from before it starts until its coroutine finishes,
            // and this is what Update counts against the limits.
            lane.Add(request);
            System.Diagnostics.Trace.WriteLineIf(verbose, string.Format("Request {0} added to {1} lane (cache: {2})", request.URL, lane != _reservedLane ? "common" : "reserved", request.Cache), "DownloadModule:d");

            IEnumerator coroutine = request.ExecuteCoroutine();

            // dispatch events
            if (RequestStarted != null)
            {
                // The flag tells listeners whether the request will be served from a cache.
                RequestStarted(request, request.Cache != null);
            }

            yield return StartCoroutine(coroutine);

            // remove from the lane
            lane.Remove(request);
            System.Diagnostics.Trace.WriteLineIf(verbose, string.Format("Request {0} removed from {1} lane", request.URL, lane != _reservedLane ? "common" : "reserved"), "DownloadModule:d");
        }

        private IFileCache GetCache(string url, Checksum checksum)
        {
            // The Unity cache is checked before the embedded one, so a version present in both is
            // served by Unity's cache.
            if (_unityFileCache != null && _unityFileCache.IsVersionCached(url, checksum))
            {
                return _unityFileCache;
            }
            else if (_embeddedFileCache != null && _embeddedFileCache.IsVersionCached(url, checksum))
            {
                return _embeddedFileCache;
            }
            else
            {
                return null;
            }
        }

        private UnityEngine.WWW CreateRequestFactoryMethod(DownloadRequest request)
        {
            // A request that has a cache asks that cache for the local URL; any other request uses
            // its own URL.
            string url = request.Cache != null ? request.Cache.GetCachedURL(request.URL, request.Checksum) : request.URL;

            System.Diagnostics.Trace.WriteLineIf(verbose && url != request.URL, string.Format("Using cache {0} url {1} instead of request url {2}", request.Cache, url, request.URL), "DownloadModule:i");

            // A cache that does not support LoadFromCacheOrDownload is read with a plain request
            // on its URL.
            if (request.Cache != null && !request.Cache.IsSupportingLoadFromCacheOrDownload)
            {
                return new UnityEngine.WWW(url);
            }
            else if (request.Checksum != (Checksum)0U)
            {
                return UnityEngine.WWW.LoadFromCacheOrDownload(url, request.Checksum.version, request.Checksum.crc);
            }
            else if (!request.Checksum.hash.Equals(new Hash128()))
            {
                return UnityEngine.WWW.LoadFromCacheOrDownload(url, request.Checksum.hash);
            }
            else
            {
                // An all-zero checksum gets a plain request with no caching.
                return new UnityEngine.WWW(url);
            }
        }
    }
}
