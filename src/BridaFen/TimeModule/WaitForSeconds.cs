/*
 * An enumerator that keeps returning true from MoveNext until duration seconds have passed on the
 * provider, for loops that call MoveNext repeatedly. The clock starts at the first MoveNext, not
 * at construction.
 */
using System;
using System.Collections;

namespace BridaFen.TimeModule
{
    public class WaitForSeconds : IEnumerator
    {
        public WaitForSeconds(ITimeProvider timeProvider, float duration)
        {
            if (timeProvider == null)
                throw new ArgumentNullException("timeProvider");
            if (duration < 0)
                throw new ArgumentOutOfRangeException("duration");

            _timeProvider = timeProvider;
            _duration = duration;
        }

        public object Current { get { return null; } }

        /// <summary>
        /// Returns to the unstarted state, so the next MoveNext starts a new wait.
        /// </summary>
        public void Reset() 
        {
            _began = false;
            _finished = false;
            _startTime = 0f;
        }

        public bool MoveNext()
        {
            // A zero duration finishes at once without waiting.
            if (_finished || _duration == 0)
                return false;

            var now = _timeProvider.Time;
            if (!_began)
            {
                _began = true;
                _startTime = now;
            }

            // With a start at 5.0 and a duration of 2, MoveNext returns true at 6.9 and false at
            // 7.0. After that it returns false until Reset.
            if (now - _startTime >= _duration)
            {
                _finished = true;
                return false;
            }

            return true;
        }

        private readonly ITimeProvider _timeProvider;
        private readonly float _duration;
        private float _startTime;
        private bool _began;
        private bool _finished;
    }
}
