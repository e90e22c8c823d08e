/*
 * Coordinates application shutdown through an event aggregator. CanExit publishes an
 * ApplicationExitingMessage that any subscriber may cancel, and Exit runs the derived class's
 * ExitCore before announcing an ApplicationExitedMessage with the exit code. RequestExit chains
 * the two. The isExiting flag makes later CanExit calls return true and repeated Exit calls do
 * nothing.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public abstract class ApplicationServiceBase : IApplicationService
    {
        private readonly IEventAggregator eventAggregator;
        private bool isExiting;

        protected abstract void ExitCore(int exitCode);

        public bool IsExiting()
        {
            return isExiting;
        }

        protected ApplicationServiceBase(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        public bool CanExit()
        {
            if (isExiting)
            {
                return true;
            }
            var @event = new ApplicationExitingMessage();
            eventAggregator.Publish(@event);

            if (@event.Cancel)
            {
                return false;
            }

            return true;
        }

        public void Exit(int exitCode)
        {
            if (isExiting)
            {
                return;
            }
            // The flag is set before ExitCore runs, so a CanExit or Exit call made during shutdown
            // returns at once instead of publishing again.
            isExiting = true;
            ExitCore(exitCode);
            eventAggregator.Publish(new ApplicationExitedMessage { ExitCode = exitCode });
        }

        public bool RequestExit(int exitCode)
        {
            bool canExit = this.CanExit();
            if (canExit)
            {
                Exit(exitCode);
            }
            return canExit;
        }
    }
}
