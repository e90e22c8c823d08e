/*
 * Ends a WPF application for ApplicationServiceBase: the constructor captures Application.Current,
 * and ExitCore hands the exit code to that application's Shutdown. Construct it only once a WPF
 * Application exists, because Application.Current is null before that.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System.Windows;
    using System.Windows.Threading;

    using ApplicationCore;

    public class WpfApplicationService : ApplicationServiceBase
    {
        #region Fields

        private readonly Application applicationInstance;

        #endregion

        #region Constructors and Destructors

        public WpfApplicationService(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            this.applicationInstance = Application.Current;
        }

        #endregion

        #region Methods

        protected override void ExitCore(int exitCode)
        {
            this.applicationInstance.Shutdown(exitCode);
        }

        #endregion
    }
}
