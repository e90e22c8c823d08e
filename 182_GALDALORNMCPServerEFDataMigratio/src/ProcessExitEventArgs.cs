/*
 * EventArgs subclass holding one settable Process, which ProcessExitHandler casts to and closes.
 */
using System;
using System.Diagnostics;

namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    public sealed class ProcessExitEventArgs : EventArgs
    {
        public Process Process { get;set; }
    }
}
