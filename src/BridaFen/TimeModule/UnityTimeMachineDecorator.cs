/*
 * Exposes a TimeMachine as a Unity component. The machine is built in Awake on the time from
 * UnityTimeProvider and ticked once per frame from Update, while Register and TimeScale forward to
 * it.
 */
using UnityEngine;

namespace BridaFen.TimeModule
{
    [RequireComponent(typeof(UnityTimeProvider))]
    public class UnityTimeMachineDecorator : MonoBehaviour, ITimeMachine
    {
        public float TimeScale { get { return _decorated.TimeScale; } set { _decorated.TimeScale = value; } }

        private void Awake()
        {
            // The provider is looked for on this object first, then in its children, and is added
            // if neither has one.
            _timeProvider = gameObject.GetComponent<UnityTimeProvider>()
                ?? gameObject.GetComponentInChildren<UnityTimeProvider>()
                ?? gameObject.AddComponent<UnityTimeProvider>();

            // Register and TimeScale need Awake to have run, because _decorated is created only
            // here.
            _decorated = new TimeMachine(_timeProvider, 1f);
        }

        public void Register(ITickable tickable)
        {
            _decorated.Register(tickable);
        }

        private void Update()
        {
            _decorated.Tick();
        }

        private TimeMachine _decorated;
        [SerializeField]
        private UnityTimeProvider _timeProvider;
    }
}
