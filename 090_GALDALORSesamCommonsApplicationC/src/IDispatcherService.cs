/*
 * Contract to run actions on a dispatcher, queued or waited for.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;

    public interface IDispatcherService
    {
        void BeginInvoke(Action action);

        bool CheckAccess();

        void Invoke(Action action);
    }
}
