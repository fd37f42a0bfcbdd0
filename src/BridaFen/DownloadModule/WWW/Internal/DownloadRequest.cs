/*
 * Runs one download as a coroutine. It raises Started, asks the factory for a WWW and polls it
 * each frame. When the WWW finishes, it either loops for a fresh WWW if CompleteAction returns
 * true, or records the result and raises Completed. Cancel only sets a flag and raises Cancelled;
 * the coroutine sees the flag on its next frame and stops without raising Completed. Salience is a
 * mutable priority whose changes are announced through SalienceChanged, and Payload exposes the
 * last WWW's data.
 */
using System;
using System.Collections;
using UnityEngine;

namespace BridaFen.DownloadModule.WWW.Internal
{
    /// <summary>
    /// One download run by DownloadService: the WWW comes from the service's factory, and after a
    /// failed try CompleteAction decides whether to try again (true) or to finish.
    /// </summary>
    public class DownloadRequest : IDownloadRequest
    {
        public event Action Started;
        public event Action<Exception, IPayload> Completed;
        public event Action Cancelled;

        /// <summary>
        /// Raised when Salience is set, so a queue holding the request can reorder it.
        /// </summary>
        public event Action<DownloadRequest, uint> SalienceChanged;

        readonly Func<DownloadRequest, UnityEngine.WWW> _factory;

        uint _salience;

        /// <summary>
        /// Set while a try is running; Progress reads it, and the coroutine clears it when it ends.
        /// </summary>
        UnityEngine.WWW _www;

        /// <summary>
        /// Turns on the debug traces for cancel and retry.
        /// </summary>
        public bool verbose;

        public DownloadRequest(string url, Checksum checksum, uint salience, Func<DownloadRequest, UnityEngine.WWW> factory, IFileCache cache)
        {
            URL = url;
            Checksum = checksum;
            _salience = salience;
            _factory = factory;
            Cache = cache;
        }

        public string URL { get; private set; }
        public Checksum Checksum { get; private set; }
        public IFileCache Cache { get; private set; }
        public bool IsStarted { get; private set; }
        public bool IsCompleted { get; private set; }
        public bool IsCancelled { get; private set; }
        public Exception Error { get; private set; }
        public Func<Exception, IPayload, bool> CompleteAction { get; set; }

        public uint Salience
        {
            get { return _salience; }
            set
            {
                // Setting the same value raises nothing.
                if (_salience == value)
                {
                    return;
                }
                _salience = value;
                if (SalienceChanged != null)
                {
                    SalienceChanged(this, value);
                }
            }
        }

        public float Progress
        {
            get { return IsCompleted ? 1f : (_www != null && _www.isDone ? 1f : 0f); }
        }

        public void Cancel()
        {
            // Completed and already-cancelled requests ignore Cancel, so Cancelled fires at most
            // once and never after Completed.
            if (IsCancelled || IsCompleted)
            {
                return;
            }
            IsCancelled = true;
            System.Diagnostics.Trace.WriteLineIf(verbose, string.Format("Request {0} cancelled", URL), "DownloadModule:d");
            if (Cancelled != null)
            {
                Cancelled();
            }
        }

        public IEnumerator ExecuteCoroutine()
        {
            IsStarted = true;
            if (Started != null)
            {
                Started();
            }

            // Each pass is one try. The loop ends on cancel or on a finish, and repeats while
            // CompleteAction asks for another try.
            while (!IsCancelled)
            {
                _www = _factory(this);
                // The wait also stops on cancel, so a cancelled request does not sit waiting for
                // the network.
                while (!_www.isDone && !IsCancelled)
                {
                    yield return null;
                }
                if (IsCancelled)
                {
                    break;
                }

                // A WWW error becomes an exception prefixed with the URL. A payload is built only
                // on success, so exactly one of the two is null.
                Exception error = _www.error != null ? new Exception(string.Format("{0}: {1}", URL, _www.error)) : null;
                IPayload payload = error == null ? new Payload(_www) : null;

                // Without a CompleteAction, no failure is retried. The action also sees successful
                // results, and returning true for one runs the download again.
                if (CompleteAction != null && CompleteAction(error, payload))
                {
                    System.Diagnostics.Trace.WriteLineIf(verbose, string.Format("Request {0} tried again after {1}", URL, error), "DownloadModule:d");
                    continue;
                }

                // IsCompleted and Error are set before Completed fires, so handlers see the final
                // state.
                IsCompleted = true;
                Error = error;
                if (Completed != null)
                {
                    Completed(error, payload);
                }
                break;
            }
            // Reached on every exit, including cancel.
            _www = null;
        }

        public override string ToString()
        {
            return URL;
        }

        /// <summary>
        /// The finished WWW seen as bytes, text or an asset bundle.
        /// </summary>
        class Payload : IRawPayload, ITextPayload, IAssetBundlePayload
        {
            readonly UnityEngine.WWW _www;

            public Payload(UnityEngine.WWW www)
            {
                _www = www;
            }

            /// <summary>
            /// Each property reads the WWW when accessed, not when the payload was built.
            /// </summary>
            public byte[] Raw { get { return _www.bytes; } }
            public string Text { get { return _www.text; } }
            public AssetBundle AssetBundle { get { return _www.assetBundle; } }
        }
    }
}
