using System;

namespace BridaFen.Supernova.Client
{
    /// <summary>
    /// Server clock: the local clock shifted by the difference seen at the last server timestamp.
    /// Before any timestamp arrives it is the local clock.
    /// </summary>
    public static class ServerTime
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // Server time minus local time, in seconds.
        private static long offset;

        private static long LocalUnixTime
        {
            get
            {
                return (long)(DateTime.UtcNow - UnixEpoch).TotalSeconds;
            }
        }

        public static void SetTimestamp(int timestamp)
        {
            System.Threading.Interlocked.Exchange(ref offset, timestamp - LocalUnixTime);
        }

        public static int CurrentServerUnixTime
        {
            get
            {
                return (int)(LocalUnixTime + System.Threading.Interlocked.Read(ref offset));
            }
        }

        /// <summary>
        /// Local time.
        /// </summary>
        public static DateTime CurrentServerTime
        {
            get
            {
                return UnixTimeStampToDateTime(CurrentServerUnixTime);
            }
        }

        /// <summary>
        /// Local time of a Unix time stamp in seconds.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            return UnixEpoch.AddSeconds(unixTimeStamp).ToLocalTime();
        }
    }
}
