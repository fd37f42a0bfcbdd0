/*
 * Drives a set of tickables from a time source. Each Tick measures the time since the previous
 * Tick, scales it by TimeScale and passes it to every enabled registered tickable. Tickables are
 * held through weak references, so registering one does not keep it alive, and entries whose
 * target has been collected are dropped during ticking.
 */
using System;
using System.Collections.Generic;

namespace BridaFen.TimeModule
{
    public class TimeMachine : ITimeMachine
    {
        public TimeMachine(ITimeProvider timeProvider, float timeScale = 1f)
        {
            _timeProvider = timeProvider;
            TimeScale = timeScale;

            // The first Tick's delta is measured from construction, not from zero.
            _lastTick = _timeProvider.Time;
        }

        public float TimeScale { get; set; }

        public void Register(ITickable tickable)
        {
            _tickables.AddLast(new WeakReference(tickable));
        }

        public void Tick()
        {
            var now = _timeProvider.Time;
            // With a previous tick at 10.0, now at 10.5 and TimeScale 2, the delta is 1.0. With
            // TimeScale 0 the delta is 0, but _lastTick still advances, so paused time is never
            // replayed later.
            var deltaTime = (now - _lastTick) * TimeScale;
            _lastTick = now;

            for (var iter = _tickables.First; iter != null;)
            {
                // Next is read before any removal because removing a node detaches it from the
                // list.
                var target = iter.Next;
                if (iter.Value.IsAlive)
                {
                    var tickable = (ITickable)iter.Value.Target;
                    // A disabled tickable stays registered but receives nothing, so time that
                    // passes while it is disabled is lost to it.
                    if (tickable.enabled)
                        tickable.Tick(deltaTime);
                }
                else
                {
                    _tickables.Remove(iter);
                }

                iter = target;
            }
        }

        private readonly LinkedList<WeakReference> _tickables = new LinkedList<WeakReference>();
        private readonly ITimeProvider _timeProvider;
        private float _lastTick;
    }
}
