/*
 * Forwards status-bar progress requests to a MainDockingViewControl supplied through SetControl,
 * and show and hide calls do nothing until one is set. Current resolves the registered
 * IStatusBarService from the service container and caches it, giving null if that registration is
 * not this class.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Commons.Plugin.Container.Services
{
    public class StatusBarService : IStatusBarService
    {
        MainDockingViewControl _control;

        #region Singleton

        /// <summary>
        /// While the cached value is null, every access tries resolving again.
        /// </summary>
        public static StatusBarService Current
        {
            get
            {
                if (_current == null)
                    _current = ServiceContainer.Current.Resolve(typeof(IStatusBarService)) as StatusBarService;

                return _current;
            }
        }
        #endregion

        #region singleton

        private static StatusBarService _current;

        #endregion

        #region public interface
        /// <summary>
        /// Replaces any earlier control; passing null turns the progress calls back into no-ops.
        /// </summary>
        public void SetControl(MainDockingViewControl control)
        {
            _control = control;
        }

        public void ShowProgressBar(string message, int numSeconds)
        {

            _control?.ShowProgressBar(message, numSeconds);
        }

        public void HideProgressBar(string message)
        {
            _control?.HideProgressBar(message);
        }

        #endregion
    }
}
