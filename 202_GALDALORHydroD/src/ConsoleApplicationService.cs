/*
 * Console-mode application service whose exit step ends the whole process through Environment.Exit
 * with the given exit code.
 */
using System;

using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.HydroD
{
    internal class ConsoleApplicationService : ApplicationServiceBase
    {
        public ConsoleApplicationService(IEventAggregator eventAggregator): base(eventAggregator)
        {
        }

        protected override void ExitCore(int exitCode)
        {
            Environment.Exit(exitCode);
        }
    }
}
