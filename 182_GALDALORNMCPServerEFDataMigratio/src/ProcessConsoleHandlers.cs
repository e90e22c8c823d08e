/*
 * Declares the delegate type for handlers of process-exit events.
 */
using GALDALOR.NMCP.Server.DataMigration;

namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    public delegate void ProcessExitEventHandler(object sender, ProcessExitEventArgs e);
}
