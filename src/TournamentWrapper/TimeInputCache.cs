/*
 * Remembers the last input and when it was stored, and reports staleness when a new input differs
 * or the configured refresh interval has passed.
 */
using System;

namespace TournamentWrapper
{
    internal struct TimeInputCache<T>
    {
        private System.DateTime _lastFetchTime;
        private T _savedInput;

        public void UpdateParams(T input)
        {
            _lastFetchTime = DateTime.Now;
            _savedInput = input;
        }

        public bool IsExpired(T input)
        {
            // Until UpdateParams runs, the default timestamp makes the elapsed time huge, so this
            // reports expired.
            return (!input.Equals(_savedInput) || (DateTime.Now - _lastFetchTime).TotalSeconds >
                   ThriftMasterData.KeyValue.GetIntValue("tournament_cache_refresh", 60));
        }
    }
}
