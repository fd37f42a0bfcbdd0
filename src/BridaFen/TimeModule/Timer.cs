/*
 * A countdown driven by external Tick calls. It adds up the deltas until the total reaches
 * duration, then disables itself, raises Elapsed and restarts if autoReset is set. It starts
 * disabled, and calling Reset() zeroes it and enables it.
 */
using System;

namespace BridaFen.TimeModule
{
    public class Timer : ITimer, ITickable
    {
        public Timer()
        {
            _enabled = false;
        }

        public event Action<float> Ticked;
        public event Action Elapsed;

        /// <summary>
        /// 타이버 간격
        /// </summary>
        public float duration { get; set; }

        /// <summary>
        /// Goes negative on overshoot: with duration 1 and ticks of 0.6 and 0.6, totalTime is 1.2
        /// and remaining is -0.2.
        /// </summary>
        public float remaining { get { return duration - totalTime; } }

        public event Action EnabledChanged;

        private bool _enabled;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                // EnabledChanged fires only on an actual change of state.
                if (_enabled != value)
                {
                    _enabled = value;
                    if (EnabledChanged != null)
                        EnabledChanged();
                }
            }
        }

        public bool autoReset { get; set; }

        public float totalTime { get; private set; }

        public void Tick(float deltaTime)
        {
            if (!_enabled)
                return;

            totalTime += deltaTime;

            if (Ticked != null)
                Ticked(deltaTime);

            // The overshoot is not carried into the next cycle, since Reset sets totalTime back to
            // 0. A duration of 0 elapses on the first enabled tick.
            if (remaining <= 0)
            {
                // The timer is disabled before Elapsed is raised, so handlers can re-enable it or
                // reset it themselves.
                enabled = false;

                if (Elapsed != null)
                    Elapsed();

                if (autoReset)
                    Reset();
            }
        }

        /// <summary>
        /// Reset(false) zeroes the timer and leaves it stopped.
        /// </summary>
        public void Reset(bool enabled = true)
        {
            totalTime = 0;
            this.enabled = enabled;
        }
    }
}
