/*
 * Serves file versions stored in a local directory, using a file cache index to decide which name
 * and checksum pairs are present. A lookup reduces a URL to its last path segment without
 * extension and checks that name and checksum against the index. GetCachedURL then turns the
 * matching file in the base directory into a file URL. The nested Factory loads the index in a
 * Unity coroutine and reports either the built cache or the failure through a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BridaFen.DownloadModule
{

    public class EmbeddedFileCache : IFileCache
    {

        private readonly string _baseDirectory;

        private readonly IFileCacheIndex _fileCacheIndex;

        public string Name { get { return "Embedded"; } }

        public bool IsSupportingLoadFromCacheOrDownload { get; private set; }

        public EmbeddedFileCache(string baseDirectory, IFileCacheIndex fileCacheIndex, bool isSupportingLoadFromCacheOrDownload = false)
        {
            _baseDirectory = baseDirectory;
            _fileCacheIndex = fileCacheIndex;
            IsSupportingLoadFromCacheOrDownload = isSupportingLoadFromCacheOrDownload;
        }

        private static string FilePathToUrl(string filePath)
        {
            Uri uri = new Uri(filePath);
            if (uri.IsFile)
            {
                return string.Format("file://{0}", uri.LocalPath);
            }
            else
            {
                return uri.OriginalString;
            }
        }

        public bool IsVersionCached(string url, Checksum checksum)
        {
            string fileName = null;
            return IsVersionCached(url, checksum, out fileName);
        }

        private bool IsVersionCached(string url, Checksum checksum, out string fileName)
        {
            Uri uri = new Uri(url);

            fileName = System.IO.Path.GetFileNameWithoutExtension(uri.AbsoluteUri);

            return _fileCacheIndex.Contains(fileName, checksum);
        }

        public string GetCachedURL(string url, Checksum checksum)
        {
            string fileName;
            if (!IsVersionCached(url, checksum, out fileName))
            {
                throw new InvalidOperationException(string.Format("Trying to get the url of an uncached version of {0} ({1})", fileName, checksum));
            }

            // The file on disk is looked up under the extensionless name, directly inside the base
            // directory.
            return FilePathToUrl(System.IO.Path.Combine(_baseDirectory, fileName));
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, _baseDirectory);
        }

        public static class Factory
        {

            public static void Create(MonoBehaviour context, string fileCacheIndexPath, bool isFileCacheIndexCompressed, Action<Exception, EmbeddedFileCache> callback, bool isSupportingLoadFromCacheOrDownload = false)
            {
                // With no explicit base directory, the cached files are expected next to the index
                // file.
                string fileCacheBaseDirectory = System.IO.Path.GetDirectoryName(fileCacheIndexPath);
                Create(context, fileCacheBaseDirectory, fileCacheIndexPath, isFileCacheIndexCompressed, callback, isSupportingLoadFromCacheOrDownload);
            }

            public static void Create(MonoBehaviour context, string fileCacheBaseDirectory, string fileCacheIndexPath, bool isFileCacheIndexCompressed, Action<Exception, EmbeddedFileCache> callback, bool isSupportingLoadFromCacheOrDownload = false)
            {
                context.StartCoroutine(CreateCoroutine(fileCacheBaseDirectory, fileCacheIndexPath, isFileCacheIndexCompressed, callback, isSupportingLoadFromCacheOrDownload));
            }

            private static System.Collections.IEnumerator CreateCoroutine(string fileCacheBaseDirectory, string fileCacheIndexFilePath, bool isFileCacheIndexCompressed, Action<Exception, EmbeddedFileCache> callback, bool isSupportingLoadFromCacheOrDownload = false)
            {
                string cacheIndexFileURL = EmbeddedFileCache.FilePathToUrl(fileCacheIndexFilePath);

                // StartCoroutine runs the body up to this first yield at once, so a bad index path
                // throws from Create itself rather than reaching the callback; the request is
                // issued only after the frame ends.
                yield return new WaitForEndOfFrame();

                UnityEngine.WWW cacheIndexFileRequest = new UnityEngine.WWW(cacheIndexFileURL);

                // wait for worker-thread to finish
                while (!cacheIndexFileRequest.isDone && cacheIndexFileRequest.error == null)
                {
                    // Yields once per frame until the download finishes or reports an error.
                    yield return null;
                }

                // On error the callback gets the error text wrapped in an Exception and a null
                // cache, and the coroutine ends.
                if (cacheIndexFileRequest.error != null && callback != null)
                {
                    callback(new Exception(cacheIndexFileRequest.error), null);
                    yield break;
                }

                try
                {
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream(cacheIndexFileRequest.bytes))
                    {
                        // A failure while parsing, such as a wrong schema version or a corrupt
                        // gzip stream, lands in the catch below and is passed to the callback
                        // instead of escaping the coroutine.
                        BinaryFileCacheIndex fileCacheIndex = BinaryFileCacheIndex.Factory.Create(stream, isFileCacheIndexCompressed);

                        EmbeddedFileCache embeddedFileCache = new EmbeddedFileCache(fileCacheBaseDirectory, fileCacheIndex, isSupportingLoadFromCacheOrDownload);

                        if (callback != null)
                        {
                            callback(null, embeddedFileCache);
                        }
                    }

                }
                catch (Exception e)
                {
                    if (callback != null)
                    {
                        callback(e, null);
                    }
                }
            }
        }
    }
}
