using UnityEngine;

namespace BridaFen.DownloadModule.WWW.Internal
{
    /// <summary>
    /// The versions WWW.LoadFromCacheOrDownload has kept (Unity's Caching). A checksum with a
    /// version or crc is looked up by version, otherwise by its hash; an all-zero one is never
    /// cached.
    /// </summary>
    public class UnityFileCache : IFileCache
    {
        public UnityFileCache()
        {
        }

        public string Name { get { return "Unity"; } }

        public bool IsSupportingLoadFromCacheOrDownload { get { return true; } }

        public bool IsVersionCached(string url, Checksum checksum)
        {
            if (checksum != (Checksum)0U)
            {
                return Caching.IsVersionCached(url, checksum.version);
            }
            if (!checksum.hash.Equals(new Hash128()))
            {
                return Caching.IsVersionCached(url, checksum.hash);
            }
            return false;
        }

        /// <summary>
        /// LoadFromCacheOrDownload finds the kept version under the request's own URL.
        /// </summary>
        public string GetCachedURL(string url, Checksum checksum)
        {
            return url;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
