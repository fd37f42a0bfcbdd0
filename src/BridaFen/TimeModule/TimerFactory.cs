/*
 * Creates timers that are already registered with the given time machine, so they tick as soon as
 * they are enabled.
 */
namespace BridaFen.TimeModule
{
    public class TimerFactory : ITimerFactory
    {
        public TimerFactory(ITimeMachine timeMachine)
        {
            _timeMachine = timeMachine;
        }

        public ITimer Create()
        {
            var timer = new Timer();
            _timeMachine.Register(timer);

            return timer;
        }

        private readonly ITimeMachine _timeMachine;
    }
}
